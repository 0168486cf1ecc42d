#!/usr/bin/env bash
# Serves the site folder at /t on 127.0.0.1: nginx in front of fastcgi-mono-server4.
# Usage: ./start.sh [port] [site folder]   (defaults: 8080 and src/ beside this script)
set -e
PORT="${1:-${PORT:-8080}}"
SITE="$(cd "${2:-$(dirname "$0")/src}" && pwd)"
RUN="$(mktemp -d /tmp/microblog-run.XXXXXX)"
USER_LINE=""
[ "$(id -u)" = 0 ] && USER_LINE="user root;"
cat > "$RUN/nginx.conf" <<CONF
$USER_LINE
worker_processes 1;
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $RUN/body;
    fastcgi_temp_path $RUN/fastcgi;
    proxy_temp_path $RUN/proxy;
    uwsgi_temp_path $RUN/uwsgi;
    scgi_temp_path $RUN/scgi;
    server {
        listen 127.0.0.1:$PORT;
        location /t/ {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME $SITE\$fastcgi_script_name;
            fastcgi_pass unix:$RUN/mono.sock;
        }
    }
}
CONF
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/t:"$SITE" /socket=unix:"$RUN/mono.sock" > "$RUN/mono.log" 2>&1 &
MONO=$!
trap 'kill $MONO 2>/dev/null; [ -f "$RUN/nginx.pid" ] && kill $(cat "$RUN/nginx.pid") 2>/dev/null; rm -rf "$RUN"' EXIT
trap 'exit 0' INT TERM
for i in $(seq 1 100); do [ -S "$RUN/mono.sock" ] && break; sleep 0.1; done
echo "http://127.0.0.1:$PORT/t/Default.aspx"
nginx -c "$RUN/nginx.conf" -p "$RUN" &
wait $!
