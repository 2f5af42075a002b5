#!/usr/bin/env bash
# Stand-in for a printer (these machines have none): a CUPS queue "PDF" on Debian's cups-pdf
# backend, made the default, so that Mono's System.Drawing.Printing lists it and File > Print,
# Print Preview and Page Setup have a printer. What is printed lands as a PDF under the user's
# ~/PDF. Installs nothing: it needs the packages cups and printer-driver-cups-pdf, and root.
# Starts cupsd if it is not running.
set -euo pipefail
queue=${PRINTER_QUEUE:-PDF}

running() { lpstat -r 2>/dev/null | grep -q "is running"; }
running || cupsd
for _ in $(seq 1 30); do running && break; sleep 1; done
running

lpadmin -p "$queue" -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E
lpadmin -d "$queue"
echo "Printer stand-in: $(lpstat -d)"
