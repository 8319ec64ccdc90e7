#!/usr/bin/env bash
# MariaDB without the system service: ./db.sh start NAME PORT | stop NAME | running NAME.
# Data, socket, pid and log lie in .data/NAME (ignored by git); it listens on 127.0.0.1 only.
# A new data folder gets the schema.
set -uo pipefail
cd "$(dirname "$0")"
dir=$PWD/.data/$2
running() { [ -f "$dir/mariadb.pid" ] && kill -0 "$(cat "$dir/mariadb.pid")" 2>/dev/null; }

case $1 in
start)
    running && exit 0
    port=$3
    if [ ! -d "$dir/data/mysql" ]; then
        mkdir -p "$dir"
        mariadb-install-db --no-defaults --user=root --datadir="$dir/data" --auth-root-authentication-method=normal >"$dir/install.log" 2>&1 || { cat "$dir/install.log"; exit 1; }
        fresh=1
    fi
    setsid mariadbd --no-defaults --user=root --datadir="$dir/data" --socket="$dir/mariadb.sock" --pid-file="$dir/mariadb.pid" \
        --bind-address=127.0.0.1 --port="$port" --log-error="$dir/error.log" </dev/null >/dev/null 2>&1 &
    for _ in $(seq 60); do
        mariadb --no-defaults -uroot -h127.0.0.1 -P"$port" -e "SELECT 1" >/dev/null 2>&1 && break
        sleep 1
    done
    if [ -n "${fresh:-}" ]; then
        mariadb --no-defaults -uroot -h127.0.0.1 -P"$port" <ElvoDor/App_Data/schema.sql || exit 1
    fi
    ;;
running)
    running
    ;;
stop)
    if running; then
        pid=$(cat "$dir/mariadb.pid")
        kill "$pid"
        while kill -0 "$pid" 2>/dev/null; do sleep 0.5; done
    fi
    ;;
esac
