#!/usr/bin/env bash
# Builds the launcher, runs it with Mono from Export folders laid out with the stand-ins of stubs/, checks what they printed.
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
bin=$(mktemp -d)
dotnet build "$root/src/Setup4Server0406/setup" -c Release -o "$bin" >/dev/null || exit 1
export MONO_IOMAP=drive PATH="$root/stubs:$PATH"
pass=0 fail=0
check() {
  if [ "$2" = "$3" ]; then echo "pass: $1"; pass=$((pass + 1))
  else printf 'fail: %s\nexpected:\n%s\ngot:\n%s\n' "$1" "$3" "$2"; fail=$((fail + 1)); fi
}
# lay FILE...: enters a new folder whose Export holds the named files, stand-ins from stubs/ or empty payloads
lay() {
  cd "$(mktemp -d)" && mkdir -p Export/Data1 Export/Data2 && d=$PWD\\Export
  for f; do cp "$root/stubs/${f#*/}" "Export/$f" 2>/dev/null || touch "Export/$f"; done
}
run() { timeout 60 mono "$bin/setup.exe" x; echo "exit $?"; }
# answer KEY...: starts with no argument under Xvfb, answers the restart prompt with the keys
answer() {
  lay
  xvfb-run -a bash -c 'timeout 60 mono "$0/setup.exe" &
    timeout 30 xdotool search --sync --onlyvisible --name "SCM installation" windowfocus --sync key "$@" || echo no prompt
    wait' "$bin" "$@"
}

lay Data1/msiexec.exe Data1/SCMx64Setup.msi Data1/SCMx86Setup.msi Data2/setup.exe Data2/setup.iss
check "all files, one argument: both MSIs then setup.exe, no prompt" "$(run)" \
"msiexec /i $d\\Data1\\SCMx64Setup.msi /norestart /qn
msiexec /i $d\\Data1\\SCMx86Setup.msi /norestart /qn
setup.exe /s
exit 0"

lay Data1/msiexec.exe Data1/SCMx86Setup.msi Data2/setup.exe
check "missing payload skips its installer" "$(run)" "msiexec /i $d\\Data1\\SCMx86Setup.msi /norestart /qn
exit 0"

lay Data1/SCMx64Setup.msi Data1/SCMx86Setup.msi Data2/setup.iss
check "missing installers: nothing runs" "$(run)" "exit 0"

check "no argument, prompt answered Yes: ShutDown -r -t 0" "$(answer Return)" "ShutDown -r -t 0"
check "no argument, prompt answered No: nothing runs" "$(answer Tab Return)" ""

echo "$pass passed, $fail failed"
[ "$fail" = 0 ]
