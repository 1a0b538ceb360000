#!/bin/bash
# Starts the app in the phone stand-in (stubs/Telefono), with the stand-in servers
# (stubs/Servidores) on loopback and the app's settings pointed at them. Type at the prompt:
# a number taps that item, a number and text types the text there; Ctrl-D ends.
set -e
cd "$(dirname "$0")/.."
sh stubs/certificado.sh
dotnet build DorvaBex.sln -nologo -v q -clp:ErrorsOnly
export DORVABEX_DATOS="${DORVABEX_DATOS:-$PWD/stubs/Servidores/datos}"
export DORVABEX_URL_RSS="http://localhost:5080/es/noticias?format=feed&type=rss"
export DORVABEX_URL_HISTORICO_PUSH="http://localhost:5080/app/historico-push"
export DORVABEX_URL_CALENDARIO_GOOGLE="http://localhost:5080/calendar/v3/"
export DORVABEX_HOST_SMTP=localhost
dotnet stubs/Servidores/bin/Debug/net10.0/Servidores.dll < /dev/null &
trap 'kill $!' EXIT
until (: < /dev/tcp/localhost/5080) 2>/dev/null && (: < /dev/tcp/localhost/587) 2>/dev/null; do sleep 0.2; done
dotnet stubs/Telefono/bin/Debug/net10.0/Telefono.dll
