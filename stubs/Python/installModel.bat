#!/bin/sh
# Stand-in for the model download that ships beside the manager on Windows. Run in Python/ with the
# URL of a model's .7z archive, it creates ../models/NAME (NAME being the archive's name without
# ".7z") as unpacking that archive would, with placeholder files that name the URL: nothing can be
# downloaded here.
model="../models/$(basename "$1" .7z)"
mkdir -p "$model/japaneseModel" "$model/sp_model"
echo "Placeholder for the Fairseq model of $1" > "$model/japaneseModel/big.pretrain.pt"
echo "Placeholder for the sentencepiece model of $1" > "$model/sp_model/spm.ja.nopretok.model"
