#!/usr/bin/env bash
# Starts the LanroNia web services: Mono's xsp4 serving web/ (its .asmx files, web.config and bin/, which the
# build fills with LanroNia and its dependencies) on the address and port of xsp4.config (127.0.0.1:8199).
# Arguments go to xsp4 and win over xsp4.config, e.g.: ./xsp4.sh --port 8200
#
# Debian's mono-xsp4 4.2 names Mono.Security.Protocol.Tls, which Mono 6 no longer has, so it cannot load.
# Its copy in web/bin takes those few types from Stubs (stubs/Mono.Security.Tls) instead; plain HTTP only.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
web="$here/web"
if [ ! -f "$web/bin/LanroNia.dll" ] && [ ! -f "$web/bin/LanroNia.exe" ]; then
  echo "web/bin has no LanroNia: build first (dotnet build LanroNia.sln)" >&2
  exit 1
fi
if [ ! -f "$web/bin/xsp4.exe" ] || [ /usr/lib/mono/4.5/xsp4.exe -nt "$web/bin/xsp4.exe" ]; then
  cecil=$(ls /usr/lib/mono/gac/Mono.Cecil/0.11.*/Mono.Cecil.dll | head -n 1)
  csharp -r:"$cecil" <<CS
var m = Mono.Cecil.ModuleDefinition.ReadModule("/usr/lib/mono/4.5/xsp4.exe");
var stubs = new Mono.Cecil.AssemblyNameReference("Stubs", new Version(0, 0, 0, 0));
m.AssemblyReferences.Add(stubs);
foreach (var t in m.GetTypeReferences()) if (t.Namespace == "Mono.Security.Protocol.Tls") t.Scope = stubs;
m.Assembly.Name.PublicKey = new byte[0];
m.Attributes &= ~Mono.Cecil.ModuleAttributes.StrongNameSigned;
m.Write("$web/bin/xsp4.exe");
CS
fi
cd "$web"
export MONO_PATH="$web/bin"
exec mono "$web/bin/xsp4.exe" --configfile "$here/xsp4.config" --root "$web" --applications "/:$web" --nonstop "$@"
