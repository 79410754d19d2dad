#!/bin/bash
# Starts the stand-ins (stubs/services.sh) and then the program under Mono, in a virtual display when there is none.
set -e
cd "$(dirname "$0")"
source stubs/services.sh
dotnet build -v q -nologo src/POSRecoveryManager.csproj >/dev/null
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then exec mono POSRecoveryManager.exe; else exec xvfb-run -a mono POSRecoveryManager.exe; fi
