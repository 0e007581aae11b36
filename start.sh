#!/usr/bin/env bash
# Builds the project and serves src/ on http://127.0.0.1:$PORT/ (default 8080): nginx hands every
# request to fastcgi-mono-server4. OUTLOOK_STORE names the Outlook stand-in's mail folder.
set -e
cd "$(dirname "$0")"
port=${PORT:-8080}
export OUTLOOK_STORE=${OUTLOOK_STORE:-$PWD/store}
dotnet build src/OWA.csproj -nodeReuse:false -v quiet -nologo
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
user $(id -un);
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run;
    fastcgi_temp_path $run;
    server {
        listen 127.0.0.1:$port;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME $PWD/src\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass unix:$run/fastcgi.sock;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=unix:"$run/fastcgi.sock" &
fcgi=$!
nginx -p "$run" -e "$run/error.log" -c "$run/nginx.conf" &
web=$!
trap 'kill $fcgi $web 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit' TERM INT
echo "Serving http://127.0.0.1:$port/Login.aspx with OUTLOOK_STORE=$OUTLOOK_STORE"
wait
