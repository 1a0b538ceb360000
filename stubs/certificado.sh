#!/bin/sh
# Makes the SMTP stand-in's certificate for localhost, once, and adds it to this machine's trusted
# certificates, as a phone is set up to trust its council's mail server. Needs root.
set -e
dir="${TMPDIR:-/tmp}/dorvabex"
mkdir -p "$dir"
if [ ! -f "$dir/smtp.pem" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost \
        -addext subjectAltName=DNS:localhost -keyout "$dir/smtp.key" -out "$dir/smtp.pem" 2>/dev/null
fi
cp "$dir/smtp.pem" /usr/local/share/ca-certificates/dorvabex-smtp.crt
update-ca-certificates >/dev/null 2>&1
