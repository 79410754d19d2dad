# Starts the stand-ins the program needs; source it (it exports the environment the program runs in):
# PostgreSQL with the HO and web schemas (setup.sql), the SQL Server stand-in on 127.0.0.1:1433, the update
# mirror on http://127.0.0.1:8021/, the registry stand-in (MONO_REGISTRY_PATH holding the VC++ 2013
# runtime key) and the notepad stand-in on PATH. Each is started only when it isn't running yet.
stubs=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
run=$stubs/../.run
mkdir -p "$run"
pg_isready -q -h localhost || service postgresql start >/dev/null
until pg_isready -q -h localhost; do sleep 0.5; done
(cd /tmp && PGOPTIONS='-c client_min_messages=warning' runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 -f "$stubs/setup.sql") || return 1
if ! (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null; then
    dotnet build -v q -nologo "$stubs/TdsServer" >/dev/null || return 1
    nohup dotnet "$stubs/TdsServer/bin/Debug/net10.0/TdsServer.dll" 1433 >"$run/tds.log" 2>&1 &
fi
if ! (exec 3<>/dev/tcp/127.0.0.1/8021) 2>/dev/null; then
    nohup python3 -m http.server 8021 --bind 127.0.0.1 --directory "$stubs/mirror" >"$run/mirror.log" 2>&1 &
fi
until (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null && (exec 3<>/dev/tcp/127.0.0.1/8021) 2>/dev/null; do sleep 0.5; done
export MONO_REGISTRY_PATH=$run/registry
mkdir -p "$MONO_REGISTRY_PATH/LocalMachine/software/classes/installer/dependencies/{050d4fc8-5d48-4b8f-8972-47c82c46020f}"
export MONO_IOMAP=all
export PATH=$stubs/notepad:$PATH
