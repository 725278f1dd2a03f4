#!/usr/bin/env bash
# Starts the main program under Mono with its stand-ins: the account server on 127.0.0.1, a sign-in
# through it stored with the program's own SessionStore (the stand-in for the first sign-in's
# browser handoff), the browser stand-in (stubs/bin) first on PATH, and the media-session file. It
# uses $DISPLAY, or a new Xvfb display when none is set. Arguments are passed on to App.exe.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/account-server/SignInHandoff.csproj -c Release -nologo -v q
# Mono activates COM classes through ole32's CoCreateInstance, called from mscorlib, so the audio
# device stand-in in libwin32stub.so is mapped by a copy of the global Mono config.
export MONO_CONFIG="$(mktemp --suffix=.config)"
sed "s|</configuration>|<dllmap dll=\"ole32.dll\" target=\"$PWD/stubs/win32/libwin32stub.so\"/>\n&|" /etc/mono/config > "$MONO_CONFIG"
port=${ACCOUNT_SERVER_PORT:-8765}
python3 stubs/account-server/server.py "$port" &
stand_ins=$!
trap 'kill $stand_ins' EXIT
export ACCOUNT_SERVER_URL="http://127.0.0.1:$port" PATH="$PWD/stubs/bin:$PATH" MONO_IOMAP=all
for _ in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
mono stubs/account-server/bin/Release/net48/SignInHandoff.exe
# The music player stand-in goes where AppLocator looks first: ApplicationData (under Mono
# $XDG_CONFIG_HOME, else ~/.config), then the player's folder and file names, hidden strings that
# read as the tokens s2867 and s2411. It is started as a user's player runs while a track plays, as a
# process named s2867 that the audio device stand-in gives its session to.
player="${XDG_CONFIG_HOME:-$HOME/.config}/s2867/s2411"
mkdir -p "$(dirname "$player")" && cp stubs/music-player/player "$player"
"$player" &
stand_ins="$stand_ins $!"
export AUDIO_DEVICE_PROCESS=s2867
if [ -z "${MEDIA_SESSIONS_FILE:-}" ]; then
  export MEDIA_SESSIONS_FILE="$(mktemp --suffix=.json)"
  cp stubs/media-sessions.json "$MEDIA_SESSIONS_FILE"
fi
app=002_App/bin/Release/net48/App.exe
if [ -n "${DISPLAY:-}" ]; then mono "$app" "$@"; else xvfb-run -a mono "$app" "$@"; fi
