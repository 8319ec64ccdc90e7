#!/usr/bin/env bash
# Installs what is missing, builds the web app and runs the tests; ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"

./install.sh mono-devel libmono-system-web-mvc3.0-cil libmono-system-data-linq4.0-cil mariadb-server || exit 1

# The tests' own MariaDB (port 3317, data in .data/test), new for this run unless one is running.
if ! ./db.sh running test; then
    rm -rf .data/test
    ./db.sh start test 3317 || exit 1
    trap './db.sh stop test' EXIT
fi

dotnet test tests/ElvoDor.Tests.csproj 2>&1 | tee /tmp/elvodor-test.log
status=${PIPESTATUS[0]}
summary=$(grep -E "(Passed|Failed)! +- Failed: +[0-9]+, Passed: +[0-9]+" /tmp/elvodor-test.log | tail -1)
passed=$(echo "$summary" | sed -E 's/.*Passed: +([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: +([0-9]+),.*/\1/')
echo "${passed:-0} passed, ${failed:-0} failed"
exit $status
