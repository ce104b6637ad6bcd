#!/usr/bin/env bash
# Builds WhatsMyIP and starts it, or runs its tests, under Mono with the stand-ins in stubs/.
#   bash run.sh start   opens the window (under Xvfb where there is no display)
#   bash run.sh test    builds and passes the tests
set -euo pipefail
cd "$(dirname "$0")"
out=src/bin/Debug/net48
case "${1:-}" in
	start)
		dotnet build src -nologo -v q
		# Mono lists every other mono process under its file's name, so SingleInstance finds the
		# first copy only when it runs on a copy of the runtime named after the program.
		cp -u "$(readlink -f "$(command -v mono)")" $out/WhatsMyIP
		run=($out/WhatsMyIP $out/WhatsMyIP.exe) ;;
	test)
		dotnet build tests/WhatsMyIP.Tests -nologo -v q
		# The tests' own data folder, so that they leave the user's stored window places alone.
		export XDG_DATA_HOME=$(mktemp -d)
		run=(mono tests/WhatsMyIP.Tests/bin/Debug/net48/WhatsMyIP.Tests.exe) ;;
	*)
		echo "usage: bash run.sh start|test" >&2
		exit 2 ;;
esac
[ -d stubs/geoip/node_modules ] || (cd stubs/geoip && npm ci --no-audit --no-fund)
# The geolocation service stand-in, on a free loopback port, which it prints first.
coproc GEOIP { exec node stubs/geoip/server.js; }
trap 'kill $GEOIP_PID 2>/dev/null || true' EXIT
read -r port <&"${GEOIP[0]}"
# Storage builds its paths with backslashes, which MONO_IOMAP lets Mono take.
export MONO_IOMAP=all
[ -n "${DISPLAY:-}" ] || run=(xvfb-run -a "${run[@]}")
env http_proxy=http://127.0.0.1:$port "${run[@]}"
