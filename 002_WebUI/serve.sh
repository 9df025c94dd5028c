#!/usr/bin/env bash
# Builds WebUI and serves the site on 127.0.0.1:PORT (default 8080) until stopped:
# nginx in front of fastcgi-mono-server4 (listening on PORT+1); stopping this script stops both.
set -eu
port=${1:-8080}
fcgi=$((port + 1))
site=$(cd "$(dirname "$0")/src" && pwd)
dotnet build "$site/WebUI.csproj" -nologo -v q
conf=$(mktemp -d)
cat > "$conf/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid $conf/nginx.pid;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fcgi;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fcgi &
mono_pid=$!
nginx -c "$conf/nginx.conf" &
nginx_pid=$!
trap 'kill $mono_pid $nginx_pid 2>/dev/null; wait; rm -rf "$conf"' EXIT
trap 'exit 0' INT TERM
echo "Serving $site on http://127.0.0.1:$port/"
wait -n
