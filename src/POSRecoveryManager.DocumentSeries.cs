/*
 * Builds a per-scheme table of document numbers for the Document Series grid, and also provides
 * database-creation, store-lookup and server-version helpers for the same form.
 * UpdateDocumentSeries covers thirteen transaction kinds. For each one it reads the matching
 * DocScheme rows from the target SQL Server database and fetches the newest document of each
 * scheme. It then hands each result to AddRow, which strips the scheme's prefix and suffix through
 * GetEffectiveDocNumber and asks GetNextNumber for the following number. The rows collect in the
 * shared _dtDocCollections table, which is bound to gridFilter once every kind has been processed.
 * CreateDatabase checks rights and paths before CreateSQLDatabase attaches a template MDF as
 * Ho_Recovery through SMO. btnSites_Click and ShowDBDetails fill store and version fields on the
 * form.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using GinApps.Windows.Forms;
using Microsoft.SqlServer.Management.Common;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Win32;

#endregion

namespace POSRecoveryManager
{
    public partial class POSRecoveryManager : Form
    {
        #region Document Series Updation
        /// <summary>
        /// Rebuilds _dtDocCollections from scratch and rebinds it to gridFilter, so each call
        /// replaces what the grid showed before. A transaction kind adds one row for each DocScheme
        /// entry that has at least one document in its table. A kind whose table has no documents
        /// adds nothing. Any failed query or conversion propagates to the caller, because nothing
        /// in this method catches exceptions.
        /// </summary>
        public void UpdateDocumentSeries()
        {
            // Each key is a display name that is also the DocScheme.MenuName passed to
            // GetEffectiveDocNumber through AddRow. Each value picks the branch below. Deposit
            // Bill and Refund Bill share the POSDepRefBill value, so those two branches also
            // compare the key. The branches test the value in upper case, so the casing here does
            // not matter.
            Dictionary<string, string> transactions = new Dictionary<string, string>();
            transactions.Add("POS Bill", "POSBILL");
            transactions.Add("Credit Note", "POSBillCN");
            transactions.Add("Debit Note", "POSBillDN");
            transactions.Add("Deposit Bill", "POSDepRefBill");
            transactions.Add("Refund Bill", "POSDepRefBill");
            transactions.Add("Goods Receive", "GRCDoc");
            transactions.Add("Goods Return", "GRTDoc");
            transactions.Add("Packet", "PacketDoc");
            transactions.Add("Petty Cash Bill", "PTCBill");
            transactions.Add("Stock Point Transfer", "STFDoc");
            transactions.Add("POS GV Bill", "POSGVBill");
            transactions.Add("POS Order", "POSOrder");
            transactions.Add("Delivery Slip", "DeliverySlip");
            // A new table is created on each call rather than cleared, so the grid never mixes
            // rows from two runs.
            _dtDocCollections = new DataTable();
            // The column is declared as "Resetday" while AddRow writes "ResetDay".
            // DataColumnCollection falls back to a case-insensitive name match, so both refer to
            // the same column.
            DataColumn[] dc = new DataColumn[] {new DataColumn("DocType",typeof(String)), new DataColumn("DocNo", typeof(string)),new DataColumn("DocSchemeId", typeof(string)),
        new DataColumn("DocDate", typeof(DateTime)), new DataColumn("Prefix",typeof(string)),
        new DataColumn("Suffix", typeof(string)),new DataColumn("Resetday", typeof(int)),new DataColumn("ResetMonth", typeof(int)),
        new DataColumn("EffNumber", typeof(int)),
        new DataColumn("EffDocNumber", typeof(string))};
            _dtDocCollections.Columns.AddRange(dc);

            // The result table for the latest-document query is recreated for each kind below. The
            // kinds return different column sets, such as BillNo against CNNo, and a reused table
            // would keep the columns of earlier fills.
            DataTable dt = new DataTable();
            foreach (KeyValuePair<string, string> item in transactions)
            {
                // These locals are declared once per kind, not per scheme row. A value set while
                // handling one scheme stays in place until the next successful fill overwrites it.
                string docNo = string.Empty;
                int docSchemeId = 0;
                DateTime? docDate = null;
                int resetDay = 0;
                int resetMonth = 0;
                // dt1 receives the DocScheme rows for one kind. It is filled only once per kind,
                // so it is not cleared.
                DataTable dt1 = new DataTable();
                dt = new DataTable();
                // POS Bill branch. The pattern here repeats in most branches below: list the
                // schemes for the menu, then fetch the row with the highest Id for each scheme,
                // then add a grid row when one exists.
                if (item.Value.ToUpper() == "POSBILL")
                {
                    // Scheme 1000000 is left out of the POS Bill list, so no grid row is built for
                    // it.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'POS Bill'" +
                                                            " and DocSchemeId != 1000000", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        // The inner MAX(Id) treats the highest Id as the latest document. If the
                        // scheme has no bills, MAX returns NULL, the outer match finds nothing,
                        // and dt stays empty.
                        string Query = string.Format("select Id, BillNo, Billdate from POSBill where Id = (select MAX(Id) from POSBill where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        // dt is reused for every scheme row of this kind. Without Clear, Fill
                        // would append this scheme's row after the previous one, and Rows[0] would
                        // still hold the earlier scheme's bill.
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["BillNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["BillDate"]);
                        }
                        // A grid row needs a non-zero scheme id and a fetched document. Because
                        // AddRow runs only when dt has a row, docNo and docDate always come from
                        // this scheme's own query when it is called.
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
                else if (item.Value.ToUpper() == "PTCBILL")
                {
                    // Petty Cash Bill schemes read BillNo and BillDate from PTCBill, with no
                    // excluded scheme ids.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'Petty Cash Bill'", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        string Query = string.Format("select Id, BillNo, Billdate from PTCBill where Id = (select MAX(Id) from PTCBill where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["BillNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["BillDate"]);
                        }
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
                else if (item.Value.ToUpper() == "POSGVBILL")
                {
                    // POS GV Bill schemes read BillNo and BillDate from POSGVBill, one latest row
                    // per scheme.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'POS GV Bill'", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        string Query = string.Format("select Id, BillNo, Billdate from POSGVBill where Id = (select MAX(Id) from POSGVBill where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["BillNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["BillDate"]);
                        }
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
                else if (item.Value.ToUpper() == "POSBILLCN")
                {
                    // Credit Note documents keep their number and date in CNNo and CNDate, so this
                    // branch selects and reads those columns instead of BillNo and BillDate.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'Credit Note'", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        string Query = string.Format("select Id, CNNo, CNDate from POSBillCN where Id = (select MAX(Id) from POSBillCN where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["CNNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["CNDate"]);
                        }
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
                else if (item.Value.ToUpper() == "POSBILLDN")
                {
                    // Debit Note documents use DNNo and DNDate in POSBILLDN. SQL Server table
                    // names are usually case-insensitive, so the upper-case spelling reaches the
                    // same table as the dictionary value.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'Debit Note'", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        string Query = string.Format("select Id, DNNo, DNDate from POSBILLDN where Id = (select MAX(Id) from POSBILLDN where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["DNNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["DNDate"]);
                        }
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
                else if (item.Value.ToUpper() == "POSDEPREFBILL" && item.Key.ToUpper() == "DEPOSIT BILL")
                {
                    // Deposit Bill and Refund Bill query the same POSDEPREFBILL table. They are
                    // kept apart only by the scheme ids that DocScheme lists under each menu name.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'Deposit Bill'", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        string Query = string.Format("select Id, BillNo, BillDate from POSDEPREFBILL where Id = (select MAX(Id) from POSDEPREFBILL where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["BillNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["BillDate"]);
                        }
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
                else if (item.Value.ToUpper() == "POSDEPREFBILL" && item.Key.ToUpper() == "REFUND BILL")
                {
                    // Refund Bill counterpart of the branch above. A scheme id listed under both
                    // menu names would produce a row for each kind with the same document.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'Refund Bill'", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        string Query = string.Format("select Id, BillNo, BillDate from POSDEPREFBILL where Id = (select MAX(Id) from POSDEPREFBILL where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["BillNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["BillDate"]);
                        }
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
                else if (item.Value.ToUpper() == "GRCDOC")
                {
                    // Goods Receive schemes read DocNo and DocDate from GRCDoc.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'Goods Receive'", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        string Query = string.Format("select Id, DocNo, DocDate from GRCDoc where Id = (select MAX(Id) from GRCDoc where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["DocNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["DocDate"]);
                        }
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
                else if (item.Value.ToUpper() == "GRTDOC")
                {
                    // Goods Return excludes schemes 1000001 and 1000002. Unlike the other
                    // branches, it handles only one scheme row rather than looping.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'Goods Return' and DocSchemeId not in (1000001, 1000002)", TargetDBConnection);
                    da.Fill(dt1);
                    // With no qualifying scheme, the loop moves on to the next kind. The Rows[0]
                    // reads below would otherwise throw IndexOutOfRangeException.
                    if (dt1.Rows.Count == 0) continue;
                    // Only the first row returned is used. Any further Goods Return schemes in dt1
                    // add no grid row.
                    docSchemeId = Convert.ToInt32(dt1.Rows[0]["DocSchemeId"]);
                    resetDay = Convert.ToInt32(dt1.Rows[0]["ResetDay"]);
                    resetMonth = Convert.ToInt32(dt1.Rows[0]["ResetMonth"]);
                    string Query = string.Format("select Id, DocNo, DocDate from GRTDoc where Id = (select MAX(Id) from GRTDoc where DocSchemeId = {0})", docSchemeId);
                    da = new SqlDataAdapter(Query, TargetDBConnection);
                    // dt is new for this kind and filled once, so this branch needs no Clear
                    // before Fill.
                    da.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        docNo = Convert.ToString(dt.Rows[0]["DocNo"]);
                        docDate = Convert.ToDateTime(dt.Rows[0]["DocDate"]);
                        AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                               resetDay, resetMonth);
                    }
                }
                else if (item.Value.ToUpper() == "STFDOC")
                {
                    // Stock Point Transfer schemes read DocNo and DocDate from STFDoc, one latest
                    // row per scheme.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'Stock Point Transfer'", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        string Query = string.Format("select Id, DocNo, DocDate from STFDoc where Id = (select MAX(Id) from STFDoc where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["DocNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["DocDate"]);
                        }
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
                else if (item.Value.ToUpper() == "PACKETDOC")
                {
                    // Packet schemes read PacketNo and PacketDate from PacketDoc.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'Packet'", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        string Query = string.Format("select Id, PacketNo, PacketDate from PacketDoc where Id = (select MAX(Id) from PacketDoc where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["PacketNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["PacketDate"]);
                        }
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
                else if (item.Value.ToUpper() == "POSORDER")
                {
                    // POS Order schemes read OrderNo and OrderDate from POSOrder.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'POS Order'", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        string Query = string.Format("select Id, OrderNo, OrderDate from POSOrder where Id = (select MAX(Id) from POSOrder where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["OrderNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["OrderDate"]);
                        }
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
                else if (item.Value.ToUpper() == "DELIVERYSLIP")
                {
                    // Delivery Slip schemes read SlipNo and SlipDate from DeliverySlip. Any
                    // dictionary entry whose value matches no branch would add no rows.
                    SqlDataAdapter da = new SqlDataAdapter("select * from DocScheme where MenuName = 'Delivery Slip'", TargetDBConnection);
                    da.Fill(dt1);
                    foreach (DataRow dr in dt1.Rows)
                    {
                        docSchemeId = Convert.ToInt32(dr["DocSchemeId"]);
                        resetDay = Convert.ToInt32(dr["ResetDay"]);
                        resetMonth = Convert.ToInt32(dr["ResetMonth"]);
                        string Query = string.Format("select Id, SlipNo, SlipDate from DeliverySlip where Id = (select MAX(Id) from DeliverySlip where DocSchemeId = {0})", docSchemeId);
                        da = new SqlDataAdapter(Query, TargetDBConnection);
                        dt.Clear();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            docNo = Convert.ToString(dt.Rows[0]["SlipNo"]);
                            docDate = Convert.ToDateTime(dt.Rows[0]["SlipDate"]);
                        }
                        if (docSchemeId != 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                AddRow(_dtDocCollections, item.Key, docNo, docSchemeId, docDate,
                                       resetDay, resetMonth);
                            }
                        }
                    }
                }
            }
            // The grid is bound only after every kind has been processed. If an exception occurs
            // earlier, the previous binding remains.
            gridFilter.DataSource = _dtDocCollections;
        }
        /// <summary>
        /// Builds one grid row from a fetched document. It first derives the numeric counter and
        /// the scheme's prefix and suffix formats through GetEffectiveDocNumber. It then stores
        /// GetNextNumber's result built from them. The row is appended to the table only after
        /// every column is set.
        /// </summary>
        private void AddRow(DataTable dtDocCollections, String docType, string documentNumber, int docSchemeId,
                           DateTime? docDate, int resetDay, int resetMonth)
        {
            string prefix;
            string suffix;
            DataRow dr = dtDocCollections.NewRow();
            dr["DocType"] = docType;
            dr["DocNo"] = documentNumber;
            dr["DocSchemeId"] = docSchemeId;
         
            dr["DocDate"] = docDate;
            // docType is the display name, which GetEffectiveDocNumber uses as the DocScheme
            // MenuName. The prefix and suffix out values are filled there, so they must be
            // assigned before the Prefix and Suffix columns are written.
            dr["EffNumber"] = GetEffectiveDocNumber(documentNumber, docType, docSchemeId, out prefix, out suffix);
            dr["Prefix"] = prefix;
            dr["Suffix"] = suffix;
            dr["ResetDay"] = resetDay;
            dr["ResetMonth"] = resetMonth;
            // EffNumber is read back from the row and converted, so GetNextNumber gets the same
            // integer that the grid shows. The prefix and suffix passed here are the raw formats,
            // still including any square brackets.
            dr["EffDocNumber"] = GetNextNumber(Convert.ToInt32(dr["EffNumber"]),prefix, suffix);
            dtDocCollections.Rows.Add(dr);
        }
        /// <summary>
        /// Recovers the integer counter from a formatted document number. It cuts off as many
        /// leading characters as the bracket-free prefix format has, and as many trailing
        /// characters as the bracket-free suffix has. Leading zeros are then dropped and the rest
        /// is parsed. Example: prefix "[POS-]" becomes "POS-" (4), and suffix "[/X]" becomes "/X"
        /// (2). "POS-00123/X" then gives "00123/X", then "00123", then "123", then 123. Only
        /// lengths are used; the removed characters are never compared with the format.
        /// </summary>
        public int GetEffectiveDocNumber(string docNo,string docType, int docSchemeId, out string prefix, out string suffix)
        {
            prefix = "";
            suffix = "";
            DataTable dt = new DataTable();
            // MenuName and DocSchemeId are sent as parameters. A null docType is sent as an empty
            // string, which matches no scheme and leads to the early return.
            SqlDataAdapter da = new SqlDataAdapter("Select PrefixFormat, SuffixFormat from DocScheme where MenuName = @MenuName and DocSchemeId = @DocSchemeId", TargetDBConnection);
            da.SelectCommand.Parameters.AddWithValue("@MenuName", docType ?? string.Empty);
            da.SelectCommand.Parameters.AddWithValue("@DocSchemeId", docSchemeId);
            da.Fill(dt);
            // With no matching scheme row, the result is 0 and prefix and suffix stay empty
            // strings.
            if (dt.Rows.Count == 0) return 0;
            prefix = Convert.ToString(dt.Rows[0]["PrefixFormat"]);
            suffix = Convert.ToString(dt.Rows[0]["SuffixFormat"]);
            // Square brackets are removed only to measure lengths. The out parameters keep the
            // bracketed formats.
            string plainPrefix = prefix.Replace("[", "").Replace("]", "");
            string plainSuffix = suffix.Replace("[", "").Replace("]", "");
            // A document number shorter than the prefix, or later shorter than the suffix, makes
            // Remove throw ArgumentOutOfRangeException.
            docNo = docNo.Remove(0, plainPrefix.Length);
            char[] charArray = docNo.ToCharArray();
            // The reversal moves the suffix to the front so that Remove(0, n) can cut it. The
            // second reversal restores the original order of the digits.
            Array.Reverse(charArray);
            docNo = new string(charArray);
            docNo = docNo.Remove(0, plainSuffix.Length);
            charArray = docNo.ToCharArray();
            Array.Reverse(charArray);
            docNo = new string(charArray);
            // An all-zero counter such as "000" trims to an empty string. Convert.ToInt32 rejects
            // that, and any non-digit left between prefix and suffix, with a FormatException.
            docNo = docNo.TrimStart(new Char[] { '0' });
            return Convert.ToInt32(docNo);
        }
        /// <summary>
        /// Returns the DocSchemeId of the first DocScheme row for the menu name, or 0 when there is
        /// none. When a menu has several schemes, which one is first depends on the row order SQL
        /// Server returns.
        /// </summary>
        public int GetDocSchemeId(string docType)
        {
            DataTable dt = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter("select DocSchemeId from DocScheme where MenuName = @MenuName", TargetDBConnection);
            da.SelectCommand.Parameters.AddWithValue("@MenuName", docType ?? string.Empty);
            da.Fill(dt);
            return dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0]["DocSchemeId"]) : 0;
        }
        /// <summary>
        /// Returns the row with the highest Id from the named table, or an empty table if it has no
        /// rows.
        /// </summary>
        public DataTable GetDocDetail(string docTable)
        {
            DataTable dt = new DataTable();
            // docTable is placed into the SQL text as a table identifier, not sent as a parameter.
            // It must therefore be a table name that SQL Server can resolve.
            SqlDataAdapter da = new SqlDataAdapter(string.Format("select top 1 * from {0} order by Id desc ", docTable), TargetDBConnection);
            da.Fill(dt);
            return dt;
        }
        private void btnDocSeriesUpdation_Click(object sender, EventArgs e)
        {
        }
        #endregion
        private void btnAttach_Click(object sender, EventArgs e)
        {
        }

        #region Methods
        /// <summary>
        /// Creates the Ho_Recovery database from a template MDF file after three checks, taken in
        /// order: the process must run as Administrator, a path must be given, and the file must
        /// exist. The first failed check shows a message and stops. Any failure during creation is
        /// caught here and shown as a single error message.
        /// </summary>
        public void CreateDatabase(string mdfLocation)
        {
            System.Security.Principal.WindowsIdentity security = System.Security.Principal.WindowsIdentity.GetCurrent();
            System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(security);
            // The role check uses the current Windows token. Under UAC a non-elevated process
            // fails it even for administrator accounts, hence the advice to use Run As
            // Administrator.
            bool hasAdministrativeRight = principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
            string message = "";
            if (!hasAdministrativeRight)
            {
                message = "You are not currently logged on with Administrator privileges. If you have Administrator privileges in this system then please right click the 'Database Locator' utility and select 'Run As Administrator', otherwise please contact thesystem administrator to run this utility as Administrator and then create the database.";
                WindowsHelper.ShowMessage(message, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            else if (string.IsNullOrEmpty(mdfLocation))
            {
                WindowsHelper.ShowMessage("Template MDF file location is not selected.", System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            else if (!System.IO.File.Exists(mdfLocation))
            {
                WindowsHelper.ShowMessage("Specified template MDF file does not exist.", System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    bool databaseExists = false;
                    // Server, login and password come from the Web DB text boxes. databaseExists
                    // reports whether Ho_Recovery was already present, in which case nothing was
                    // attached.
                    CreateSQLDatabase(txtWebDBHost.Text, txtWebDBUserName.Text, txtWebDBPassword.Text,
                                      mdfLocation, out databaseExists);
                    if (!databaseExists)
                    {
                        // The success text is shown once on its own, then again with the Yes/No
                        // question appended. A Yes answer fills the database box with the new
                        // name.
                        message = "Recovery database created successfully.\n\n";
                       
                        
                        WindowsHelper.ShowMessage(message, MessageBoxIcon.Information);
                        message += "If you would like to connect to this database now, click 'Yes'. To configure your connection manually, click 'No'";
                        if (WindowsHelper.ShowMessage(message, MessageBoxIcon.Information, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            txtWebDBDatabase.Text = "Ho_Recovery";
                        }
                    }
                    else
                    {
                        // When Ho_Recovery already exists, CreateSQLDatabase has already shown an
                        // error. The database box is still pointed at the existing database.
                        txtWebDBDatabase.Text = "Ho_Recovery";
                    }
                }
                catch (Exception ex)
                {
                    string errorMessage = ex.Message;
                    // The innermost exception's message is appended only when it differs from the
                    // outer one, so a single-level error is not printed twice.
                    if (string.Compare(ex.Message, ex.GetBaseException().Message) != 0)
                        errorMessage += "\n" + ex.GetBaseException().Message;
                    WindowsHelper.ShowMessage("Database creation failed.\n\n" + errorMessage, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Validates the login with a plain connection, then uses SMO to attach the template as
        /// Ho_Recovery in the server's default data folder. If the database already exists, it
        /// shows an error, sets databaseExists, and changes nothing on the server.
        /// </summary>
        private void CreateSQLDatabase(string server, string userName, string password, string MDFFilePath, out bool databaseExists)
        {
            databaseExists = false;
            // No initial catalog is set, so the test connection opens the login's default
            // database. Only the credentials and reachability are checked.
            System.Data.SqlClient.SqlConnectionStringBuilder connectionStringBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder();
            connectionStringBuilder.DataSource = server;
            connectionStringBuilder.UserID = userName;
            connectionStringBuilder.Password = password;

            System.Data.SqlClient.SqlConnection connCheckDB = new SqlConnection(connectionStringBuilder.ConnectionString);

            // A failed Open is rethrown unchanged to CreateDatabase. The finally block still
            // closes and disposes the test connection.
            try
            {
                connCheckDB.Open();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (connCheckDB.State == System.Data.ConnectionState.Open)
                    connCheckDB.Close();

                connCheckDB.Dispose();
            }

            Microsoft.SqlServer.Management.Common.ServerConnection serverConnection =
                        new Microsoft.SqlServer.Management.Common.ServerConnection(server, userName, password);
            Microsoft.SqlServer.Management.Smo.Server smoServer =
                                    new Microsoft.SqlServer.Management.Smo.Server(serverConnection);
            // DefaultFile is the server's default data directory as SMO reports it. The file name
            // is appended straight to it, so the attached file always sits there under a fixed
            // name.
            String MDFFilePathToPass = smoServer.DefaultFile + "Ho_Recovery.mdf";

            // The target path is shown on the form before the existence check, so it appears even
            // when no attach takes place.
            txtDataFileCurrentLoc.Text = MDFFilePathToPass;

            if (smoServer.Databases.Contains("Ho_Recovery"))
            {
                WindowsHelper.ShowMessage("A database with the name Ho_Recovery already exists on the server. Cannot create new database.", MessageBoxIcon.Error);
                databaseExists = true;
            }
            else
            {
                // The comparison ignores case, to match Windows file paths. When the template
                // already is the target file, no copy is made. Otherwise any existing file at the
                // target is overwritten.
                if (MDFFilePathToPass.ToUpper() != MDFFilePath.ToUpper())
                    System.IO.File.Copy(MDFFilePath, MDFFilePathToPass, true);
                // Only the MDF is listed. RebuildLog has SQL Server create a new log file instead
                // of needing the original one.
                smoServer.AttachDatabase("Ho_Recovery", new System.Collections.Specialized.StringCollection() { MDFFilePathToPass }, Microsoft.SqlServer.Management.Smo.AttachOptions.RebuildLog);
            }
       }

        /// <summary>
        /// Turns a zero-padded version string made of three-digit groups into dotted form. For
        /// example, "010002003" becomes "10.2.3" and "010002" becomes "10.2.0". The input needs at
        /// least six digits, and exactly nine when longer than six. Other lengths make Substring
        /// throw, and non-digits make int.Parse throw.
        /// </summary>
        private string GetUnpaddedVersion(string version)
        {
            string Major, Minor, Build;
            Major = int.Parse(version.Substring(0, 3)).ToString();
            Minor = int.Parse(version.Substring(3, 3)).ToString();
            if (version.Length > 6)
                Build = int.Parse(version.Substring(6, 3)).ToString();
            else
                Build = "0";
            return Major + "." + Minor + "." + Build;
        }
        /// <summary>
        /// Loads the Oracle admsite rows marked as published POS sites and shows them in a
        /// StoreLookup dialog. After OK, it copies this form's CUID and StoreName into the store
        /// fields and loads the send and receive details. Any error is shown to the user and
        /// written to the log.
        /// </summary>
        private void btnSites_Click(object sender, EventArgs e)
        {
            try
            {
                // nvl treats a NULL psite_ispublished as 'N', so such sites are left out.
                // psite_initial is aliased to CUID for the lookup's column.
                OracleDataAdapter dataAdapter = new OracleDataAdapter("select CODE,NAME,SHRTNAME,psite_initial CUID from admsite where nvl(psite_ispublished, 'N') = 'Y' and ISPOS = 'Y'", _oracleConnection);
                DataTable dt = new DataTable();
                dataAdapter.Fill(dt);
                // The dialog receives this form as well as the data. The CUID and StoreName values
                // read after OK are members of this form.
                StoreLookup sl = new StoreLookup(dt, this);
                DialogResult dr = sl.ShowDialog();
                if (dr == DialogResult.OK)
                {
                   

                    // Null or empty values are shown as empty text, so the labels never display
                    // stale content from a previous pick.
                    txtStoreCUID.Text = !string.IsNullOrEmpty(CUID) ? CUID : "";
                    lblStoreName.Text = !string.IsNullOrEmpty(StoreName) ? StoreName : "";
                    GetSendReceiveDetails();
                }
            }
            catch (Exception ex)
            {
                WindowsHelper.ShowMessage("Error while fetching send and receive details.\n\nReason:" + ex.Message, MessageBoxIcon.Error);
                // The same text goes to the message box and the log file, so what the user saw can
                // be found in the log.
                CPOSMain.Logger.LogToFile("Error while fetching send and receive details.\n\nReason:" + ex.Message);
            }
        }
        private void ShowDBDetails()
        {
            using (SqlConnection conn = new SqlConnection(TargetDBConnection))
            {
                conn.Open();

                SqlCommand sqlComm = new SqlCommand("select @@version", conn);
                string ver = Convert.ToString(sqlComm.ExecuteScalar());
                // Only the text before the first '-' in @@version is kept. With no '-', IndexOf
                // returns -1 and Substring throws ArgumentOutOfRangeException.
                ver = ver.Substring(0, ver.IndexOf("-"));
                // SMO connects with the Web DB text box credentials rather than
                // TargetDBConnection, so the two may reach different servers if those settings
                // differ.
                ServerConnection svrConn = new ServerConnection(txtWebDBHost.Text, txtWebDBUserName.Text, txtWebDBPassword.Text);
                Microsoft.SqlServer.Management.Smo.Server smoServer = new Microsoft.SqlServer.Management.Smo.Server(svrConn);
                _sqlServerVersion = ver + " " + smoServer.Information.VersionString;
                lblSqlServerVersion.Text = _sqlServerVersion;

                SqlDataAdapter da = new SqlDataAdapter("select CP,Version from SysInfo", conn);
                DataTable dt = new DataTable();
                da.Fill(dt);
                // If SysInfo has no rows, lblVersion keeps its previous text.
                if (dt.Rows.Count > 0)
                {
                    string version = Convert.ToString(dt.Rows[0]["Version"]);
                    lblVersion.Text = GetUnpaddedVersion(version);
                }
            }
        }
        #endregion
    }
}
