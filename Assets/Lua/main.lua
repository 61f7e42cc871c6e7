-- The game's Lua entry: ScriptModule runs it once the Lua state is ready.
print("main: Lua started")
