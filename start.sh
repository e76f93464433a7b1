#!/usr/bin/env bash
# Builds the site and serves it: Mono's FastCGI server behind nginx on 127.0.0.1, port $PORT
# (8080 unless set). The screen: http://127.0.0.1:$PORT/SalaryDetails/SalaryDetails.aspx
set -eu
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
dotnet build SalaryDetails.csproj -nologo -v quiet
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run;
    include /etc/nginx/mime.types;
    server {
        listen 127.0.0.1:$PORT;
        location / {
            root $PWD/web;
            index SalaryDetails/SalaryDetails.aspx;
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$PWD/web" /socket=tcp:127.0.0.1:$FASTCGI_PORT &
trap 'kill $!' EXIT
echo "Salary Details: http://127.0.0.1:$PORT/SalaryDetails/SalaryDetails.aspx"
nginx -c "$run/nginx.conf"
