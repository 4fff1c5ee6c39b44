#!/bin/bash
# Builds the site, starts MariaDB and loads db/schema.sql, then fastcgi-mono-server4 for src/
# and nginx (nginx.conf) on 127.0.0.1. Run as root; running it again restarts the site.
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q
service mariadb start >/dev/null
mariadb < db/schema.sql
mkdir -p run
if [ -f run/fastcgi.pid ]; then kill "$(cat run/fastcgi.pid)" 2>/dev/null || true; sleep 1; fi
nohup fastcgi-mono-server4 --applications=/:"$PWD/src" --socket=tcp:127.0.0.1:9000 >run/fastcgi.log 2>&1 &
echo $! >run/fastcgi.pid
nginx -p "$PWD/" -c nginx.conf -s reload 2>/dev/null || nginx -p "$PWD/" -c nginx.conf
url=http://127.0.0.1:8080/_Default.aspx
for i in $(seq 60); do curl -sf -o /dev/null "$url" && break; sleep 2; done
echo "$url"
