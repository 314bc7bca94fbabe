#!/usr/bin/env bash
# Builds the game (quietly), starts the game server stand-in on 127.0.0.1 (unless NO_SERVER=1), runs the host
# with this script's arguments and standard input, and stops the server when the host ends.
#   ./play.sh [--start DEBUG|LOGIN] [--fast]        (NO_BUILD=1 skips the build)
# Environment: GAME_SERVER_PORT (default 18080), GAME_SERVER_DATA (default ~/.fightgame/server),
#              PLAYERPREFS_PATH (default ~/.fightgame/playerprefs.json), GAME_RESOURCES (default: the Resources
#              folder here), GAME_ARTIFACTS (build output folder).
set -u
cd "$(dirname "$0")"

if [ "${NO_BUILD:-0}" != "1" ]; then
	log=$(mktemp)
	if ! dotnet build Game.sln -nologo -v q ${GAME_ARTIFACTS:+--artifacts-path "$GAME_ARTIFACTS"} >"$log" 2>&1; then
		grep -E "error" "$log" | sort -u | head -40 >&2
		echo "play.sh: build failed (full log: $log)" >&2
		exit 1
	fi
	rm -f "$log"
fi

if [ -n "${GAME_ARTIFACTS:-}" ]; then SERVER_DLL="$GAME_ARTIFACTS/bin/GameServer/debug/GameServer.dll"; HOST_DLL="$GAME_ARTIFACTS/bin/Host/debug/Host.dll"
else SERVER_DLL=stubs/GameServer/bin/Debug/net10.0/GameServer.dll; HOST_DLL=host/bin/Debug/net10.0/Host.dll; fi
PORT="${GAME_SERVER_PORT:-18080}"
export GAME_SERVER_PORT="$PORT"
export GAME_SERVER_DATA="${GAME_SERVER_DATA:-$HOME/.fightgame/server}"
server_pid=""

cleanup() {
	if [ -n "$server_pid" ] && kill -0 "$server_pid" 2>/dev/null; then
		kill "$server_pid" 2>/dev/null
		wait "$server_pid" 2>/dev/null
	fi
}
trap cleanup EXIT
trap 'exit 130' INT TERM

if [ "${NO_SERVER:-0}" != "1" ]; then
	if (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; then
		echo "play.sh: port $PORT is already in use on 127.0.0.1 (set GAME_SERVER_PORT to another port)" >&2
		exit 1
	fi
	mkdir -p "$GAME_SERVER_DATA"
	dotnet "$SERVER_DLL" >>"$GAME_SERVER_DATA/server.log" 2>&1 </dev/null &
	server_pid=$!
	up=0
	for _ in $(seq 1 100); do
		if ! kill -0 "$server_pid" 2>/dev/null; then break; fi
		if (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; then up=1; break; fi
		sleep 0.1
	done
	sleep 0.2
	if ! kill -0 "$server_pid" 2>/dev/null; then up=0; fi
	if [ "$up" != "1" ]; then
		echo "play.sh: the game server did not answer on 127.0.0.1:$PORT (log: $GAME_SERVER_DATA/server.log)" >&2
		exit 1
	fi
	export http_proxy="http://127.0.0.1:$PORT"
fi

dotnet "$HOST_DLL" "$@"
