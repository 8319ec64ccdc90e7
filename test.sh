#!/usr/bin/env bash
# Installs what is missing, builds the web app and runs the tests; ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"

./install.sh mono-devel libmono-system-web-mvc3.0-cil libmono-system-data-linq4.0-cil mariadb-server curl || exit 1

stop_started() {
    [ -n "${started_db:-}" ] && ./db.sh stop test
    [ -n "${started_app:-}" ] && ./start.sh stop
}
trap stop_started EXIT

# The tests' own MariaDB (port 3317, data in .data/test), new for this run unless one is running.
if ! ./db.sh running test; then
    rm -rf .data/test
    ./db.sh start test 3317 || exit 1
    started_db=1
fi
# The web tests go through the app as start.sh serves it (http://127.0.0.1:8080/).
if ! curl -s -o /dev/null http://127.0.0.1:8080/; then
    ./start.sh >/dev/null || exit 1
    started_app=1
fi

dotnet test tests/ElvoDor.Tests.csproj 2>&1 | tee /tmp/elvodor-test.log
status=${PIPESTATUS[0]}
summary=$(grep -E "(Passed|Failed)! +- Failed: +[0-9]+, Passed: +[0-9]+" /tmp/elvodor-test.log | tail -1)
passed=$(echo "$summary" | sed -E 's/.*Passed: +([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: +([0-9]+),.*/\1/')
echo "${passed:-0} passed, ${failed:-0} failed"
exit $status
