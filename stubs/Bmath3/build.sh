#!/usr/bin/env bash
# Builds the Bmath3 stand-in (bmath3.c) into out/libBmath3.so; 004's Solrato.BelbeZo.dll.config
# maps the DllImport names Bmath3_64.DLL / Bmath3_32.DLL to it.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p out
gcc -shared -fPIC -o out/libBmath3.so bmath3.c
