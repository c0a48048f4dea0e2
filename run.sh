#!/usr/bin/env bash
# Installs what is missing, builds and serves the site on http://127.0.0.1:${PORT:-8080}/ until stopped.
# "bash run.sh test" runs the tests against the site instead, then stops it.
set -e
cd "$(dirname "$0")"
top=$PWD host=$PWD/.host port=${PORT:-8080}
missing=$(for p in mono-complete mono-fastcgi-server4 nginx-light sqlite3; do dpkg -s $p >/dev/null 2>&1 || echo $p; done)
if [ -n "$missing" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi
dotnet build src
for db in catalog.db:catalog.sql aspnetdb.sqlite:aspnetdb.sql; do
  [ -f src/App_Data/${db%:*} ] || sqlite3 src/App_Data/${db%:*} < src/App_Data/${db#*:}
done
mkdir -p $host
cat > $host/nginx.conf <<CONF
pid $host/nginx.pid;
error_log $host/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $host/body;
  fastcgi_temp_path $host/fastcgi;
  server {
    listen 127.0.0.1:$port;
    root $top/src;
    location / {
      fastcgi_pass 127.0.0.1:9000;
      fastcgi_index Default.aspx;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
fastcgi-mono-server4 --applications=/:$top/src --socket=tcp:127.0.0.1:9000 > $host/mono.log 2>&1 &
mono=$!
nginx -c $host/nginx.conf -g 'daemon off;' &
web=$!
trap 'kill $mono $web' EXIT
for i in $(seq 120); do
  curl -sf -o /dev/null http://127.0.0.1:$port/ && break
  sleep 1
done
curl -sf -o /dev/null http://127.0.0.1:$port/ || { tail -50 $host/mono.log; exit 1; }
if [ "$1" = test ]; then
  dotnet test tests
else
  echo "Serving http://127.0.0.1:$port/"
  wait
fi
