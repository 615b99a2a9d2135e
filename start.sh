#!/usr/bin/env bash
# Serves the site on 127.0.0.1:8080
set -e
cd "$(dirname "$0")"
dotnet build src/LordaLio/LordaLio.csproj
fastcgi-mono-server4 /applications=/:"$PWD/src/LordaLio" /socket=tcp:127.0.0.1:9000 > /tmp/lordalio-fastcgi.log 2>&1 &
nginx -c "$PWD/nginx.conf"
