# Sourced by the scripts: the Windows variables CurrentData reads, and Mono's path mapping.
export USERPROFILE="${USERPROFILE:-$HOME}"
export ALLUSERSPROFILE="${ALLUSERSPROFILE:-$HOME/.vallavo-allusers}"
export MONO_IOMAP=all
mkdir -p "$ALLUSERSPROFILE"
