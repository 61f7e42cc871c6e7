Secret = helper.guess("text/secret", 0)
MissingOk, MissingMessage = pcall(helper.guess, "text/missing", 0)
