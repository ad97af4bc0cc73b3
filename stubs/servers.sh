#!/bin/bash
# Starts, on this machine, the servers the program talks to; one already listening is left as it is.
# - SMTP: Python's smtpd DebuggingServer on 127.0.0.1:25; each mail it gets goes to $SMTP_LOG.
# - POP3: Debian's dovecot-pop3d on 127.0.0.1:110 (stubs/dovecot.conf), user mms, password mms-pass.
# - The stand-in of the support site's getVersionInfo service (stubs/mmsContactServer.py) on
#   127.0.0.1:8931; the program reaches it with http_proxy=http://127.0.0.1:8931.
STUBS=$(cd "$(dirname "$0")" && pwd)
SMTP_LOG=${SMTP_LOG:-/tmp/mms-smtp.log}

listening() { (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null; }

wait_for() {
	for i in $(seq 50); do listening $1 && return 0; sleep 0.2; done
	echo "no server on port $1" >&2; return 1
}

if ! listening 25; then
	nohup python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:25 </dev/null >"$SMTP_LOG" 2>&1 &
fi
if ! listening 110; then
	mkdir -p /tmp/mms-dovecot/mail
	cp "$STUBS/pop3users" /tmp/mms-dovecot/users
	chown -R dovecot:dovecot /tmp/mms-dovecot/mail
	dovecot -c "$STUBS/dovecot.conf" </dev/null >>/tmp/mms-dovecot/dovecot.log 2>&1
fi
if ! listening 8931; then
	nohup python3 "$STUBS/mmsContactServer.py" --port 8931 --newestVer 3.2 \
		--mesNew "新しいバージョン3.2があります" --urlNew "http://127.0.0.1:8931/new" \
		--mesUsu "モバイルメールサービスサポートページ" --urlUsu "http://127.0.0.1:8931/" \
		</dev/null >/tmp/mms-contact.log 2>&1 &
fi
wait_for 25 && wait_for 110 && wait_for 8931
