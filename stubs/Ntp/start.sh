#!/bin/bash
# Starts the NTP stand-in (Debian's chrony on 127.0.0.1:123, see chrony.conf) unless one already
# answers there; installs chrony when it is missing. Idempotent: .ci/run, the example and the tests
# (through the scene) call it.
here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
answers() {
	# One NTP client request (0x1B then 47 zero bytes); a 48-byte reply means the server is up.
	exec 3<>/dev/udp/127.0.0.1/123 || return 1
	printf '\x1b%047d' 0 | tr '0' '\0' >&3
	local n
	n=$(timeout 1 head -c 48 <&3 2>/dev/null | wc -c)
	exec 3<&-
	[ "$n" -eq 48 ]
}
answers && exit 0
command -v chronyd >/dev/null || { apt-get update -qq && apt-get install -y -qq chrony >/dev/null; } || exit 1
mkdir -p /tmp/claw-ntp
rm -f /tmp/claw-ntp/chronyd.pid
chronyd -x -u root -f "$here/chrony.conf" || exit 1
for i in $(seq 1 20); do answers && exit 0; sleep 0.5; done
echo "NTP stand-in did not answer on 127.0.0.1:123" >&2
exit 1
