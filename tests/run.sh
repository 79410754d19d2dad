#!/bin/bash
# Builds the program, its stand-ins and the tests, starts the stand-ins and runs the tests under Mono in a
# virtual display. The last line says "N passed, N failed".
set -e
cd "$(dirname "$0")/.."
source stubs/services.sh
dotnet build -v q -nologo tests/POSRecoveryManager.Tests.csproj >/dev/null
# The runner goes beside the tests, so that the program finds GinApps.config in its start-up folder.
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/* tests/bin/Debug/net48/
set +e
xvfb-run -a mono tests/bin/Debug/net48/xunit.console.exe tests/bin/Debug/net48/POSRecoveryManager.Tests.dll -noshadow -parallel none "$@" | tee .run/tests.log
status=${PIPESTATUS[0]}
awk '/Total: /{gsub(",", ""); for (i = 1; i <= NF; i++) v[$i] = $(i + 1)} END {print v["Total:"] - v["Failed:"] - v["Skipped:"] - v["Errors:"] " passed, " v["Failed:"] + v["Errors:"] " failed"}' .run/tests.log
exit $status
