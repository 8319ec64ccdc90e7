#!/usr/bin/env bash
# Starts the CMS at http://127.0.0.1:8080/ (./start.sh), or stops it (./start.sh stop).
# MariaDB on 127.0.0.1:3316 (data in .data/app), fastcgi-mono-server4 on 127.0.0.1:9316 behind
# nginx; their configuration, pids and logs in .data/web.
set -uo pipefail
cd "$(dirname "$0")"
web=$PWD/.data/web
webroot=$PWD/ElvoDor

stop_web() {
    for name in nginx fastcgi; do
        [ -f "$web/$name.pid" ] && kill "$(cat "$web/$name.pid")" 2>/dev/null
        rm -f "$web/$name.pid"
    done
}
if [ "${1:-}" = stop ]; then
    stop_web
    ./db.sh stop app
    exit 0
fi

./install.sh mono-devel libmono-system-web-mvc3.0-cil libmono-system-data-linq4.0-cil mono-fastcgi-server4 nginx-light mariadb-server curl || exit 1
dotnet build ElvoDor.csproj -v q -nologo || exit 1

[ -d .data/app/data/mysql ] || new_database=1
./db.sh start app 3316 || exit 1
if [ -n "${new_database:-}" ]; then
    mariadb --no-defaults -uroot -h127.0.0.1 -P3316 <ElvoDor/App_Data/sample.sql || exit 1
fi

stop_web
sleep 1
mkdir -p "$web/tmp"
cat >"$web/nginx.conf" <<CONF
worker_processes 1;
pid $web/nginx.pid;
error_log $web/nginx-error.log;
events { }
http {
    access_log $web/nginx-access.log;
    client_body_temp_path $web/tmp/body;
    fastcgi_temp_path $web/tmp/fastcgi;
    proxy_temp_path $web/tmp/proxy;
    uwsgi_temp_path $web/tmp/uwsgi;
    scgi_temp_path $web/tmp/scgi;
    server {
        listen 127.0.0.1:8080;
        root $webroot;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9316;
        }
    }
}
CONF
setsid fastcgi-mono-server4 /applications=/:"$webroot"/ /socket=tcp:127.0.0.1:9316 /logfile="$web/fastcgi.log" \
    </dev/null >"$web/fastcgi.out" 2>&1 &
echo $! >"$web/fastcgi.pid"
nginx -c "$web/nginx.conf" || exit 1

# The first request compiles the views; wait until the sign-in page answers.
for _ in $(seq 120); do
    curl -s -o /dev/null -w "%{http_code}" http://127.0.0.1:8080/Account/LogOn 2>/dev/null | grep -q 200 && break
    sleep 1
done
echo "The CMS runs at http://127.0.0.1:8080/ (sign in as editor, password editor1). Stop it with ./start.sh stop"
