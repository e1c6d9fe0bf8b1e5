# Sourced by the scripts: the Windows variables CurrentData reads, and Mono's path mapping.
export USERPROFILE="${USERPROFILE:-$HOME}"
export ALLUSERSPROFILE="${ALLUSERSPROFILE:-$HOME/.vallavo-allusers}"
export MONO_IOMAP=all
mkdir -p "$ALLUSERSPROFILE"
# The stand-in service's watch folder and log (read by it and by the tests).
export VALLAVO_WatchFolder="${VALLAVO_WatchFolder:-/tmp/vallavo-watch}"
export VALLAVO_LogFile="${VALLAVO_LogFile:-/tmp/vallavo-service.log}"
# The Windows drive, which CurrentData reads at start (Mono has no system directory here).
export SystemDrive="${SystemDrive:-C:}"
