#!/usr/bin/env bash
# Buduje stronę księgi gości i uruchamia ją na http://127.0.0.1:${PORT:-8080}/ :
# nginx przekazuje żądania przez FastCGI do fastcgi-mono-server4 (Mono, ASP.NET).
# Pliki danych (d:\Wpisy.xml, d:\Zdarzenia.log) powstają w katalogu, z którego uruchomiono skrypt.
# BEZ_BUDOWANIA=1 pomija budowanie. Ctrl+C zatrzymuje oba serwery.
set -e
repo=$(cd "$(dirname "$0")" && pwd)
strona=$repo/src/KsiegaGosci
[ -n "$BEZ_BUDOWANIA" ] || dotnet build "$strona" -nologo -v q
run=$(mktemp -d)
sed -e "s|@PORT@|${PORT:-8080}|; s|@STRONA@|$strona|; s|@RUN@|$run|g" "$repo/nginx.conf" > "$run/nginx.conf"
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
fastcgi-mono-server4 --applications=/:"$strona" --socket=unix:"$run/fastcgi.sock" &
nginx -e stderr -c "$run/nginx.conf" -g 'daemon off;' &
wait -n
