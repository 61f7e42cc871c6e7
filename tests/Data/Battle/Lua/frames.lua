-- Builds what the battle server sends: protobuf messages and the binary frame records
-- (little-endian, ids as 7-bit varints), as the C# side reads them.
local F = {}

local function varint(v)
    local out = {}
    repeat
        local b = v & 0x7f
        v = v >> 7
        if v ~= 0 then b = b | 0x80 end
        out[#out + 1] = string.char(b)
    until v == 0
    return table.concat(out)
end
F.id = varint

-- A protobuf message from field number, value pairs: integers and booleans are varints, strings
-- (and nested messages) length-delimited, a table repeats the field.
function F.pb(...)
    local args, out = { ... }, {}
    for i = 1, #args, 2 do
        local n, v = args[i], args[i + 1]
        for _, x in ipairs(type(v) == "table" and v or { v }) do
            if type(x) == "string" then
                out[#out + 1] = varint(n << 3 | 2) .. varint(#x) .. x
            else
                out[#out + 1] = varint(n << 3) .. varint(x == true and 1 or x == false and 0 or math.tointeger(x))
            end
        end
    end
    return table.concat(out)
end

-- A counted list of records: u16 count, then each record.
local function list(items, record)
    local out = { string.pack("<I2", #items) }
    for _, it in ipairs(items) do out[#out + 1] = record(it) end
    return table.concat(out)
end

local function str(s) return string.pack("<I2", #s) .. s end

-- 60: {id, x, y, angle, toX, toY, skin, moveToTarget}
function F.foods(items)
    return list(items, function(f)
        return varint(f[1]) .. string.pack("<I2I2i4I2I2I2i2", f[2], f[3], f[4], f[5] or 0, f[6] or 0, f[7], f[8] or 0)
    end)
end

-- 61: {id, x, y, size, skin, protectTime, protectCount, type}
function F.gears(items)
    return list(items, function(g)
        return varint(g[1]) .. string.pack("<I2I2I2I2I4i2B", g[2], g[3], g[4], g[5], g[6] or 0, g[7] or 0, g[8] or 3)
    end)
end

-- 62: entities as tables of the record's fields; blocks = {{x, y}, ...}
function F.entities(items)
    return list(items, function(e)
        local out = { varint(e.id), string.pack("<I2", #e.blocks) }
        for _, b in ipairs(e.blocks) do out[#out + 1] = string.pack("<i2i2", b[1], b[2]) end
        out[#out + 1] = string.pack("<I2", e.skin or 1) .. str(e.name or "")
        out[#out + 1] = string.pack("<I4BI4I2I2i2i2i2i2I4i2i4I4", e.protectTime or 0, e.type or 0, e.moveTime or 0,
            e.x or 0, e.y or 0, e.vx or 0, e.vy or 0, e.vx or 0, e.vy or 0, e.rotTime or 0, e.rotate or 0, e.angle or 0, e.team or 0)
        out[#out + 1] = str(e.teamName or "")
        out[#out + 1] = string.pack("<i2i2i2i2Bi2I2I2I2I2I2I2", e.fbx or 0, e.fby or 0, e.rcx or 0, e.rcy or 0, e.god or 0,
            e.turn or 0, e.baseMove or 500, e.baseRot or 100, e.halo or 0, e.moveFx or 0, e.killFx or 0, e.hero or 1)
        out[#out + 1] = str(e.portrait or "")
        return table.concat(out)
    end)
end

-- 63: ids
function F.ids(items)
    return list(items, varint)
end

-- 64: {id, {{x, y}, ...}}
function F.addBlocks(items)
    return list(items, function(a)
        return varint(a[1]) .. list(a[2], function(b) return string.pack("<i2i2", b[1], b[2]) end)
    end)
end

-- 65: {id=, cells={{x, y, size}, ...}, start=, angle=, cx=, cy=, rcx=, rcy=, seed=, rate=}
function F.delBlocks(items)
    return list(items, function(d)
        return varint(d.id) .. list(d.cells, function(c) return string.pack("<i2i2B", c[1], c[2], c[3]) end)
            .. varint(d.start) .. string.pack("<i4i2i2i2i2I4B", d.angle or 0, d.cx or 0, d.cy or 0, d.rcx or 0, d.rcy or 0, d.seed, d.rate or 100)
    end)
end

-- 66: {id, protectCount}
function F.gearUpdates(items)
    return list(items, function(g) return varint(g[1]) .. string.pack("<i2", g[2]) end)
end

-- 67 (and, one record with no count, 52): {id, x, y, vx, vy, stime, svx, svy}
function F.move(m)
    return varint(m[1]) .. string.pack("<I2I2i2i2I4i2i2", m[2], m[3], m[4], m[5], m[6] or 0, m[7] or m[4], m[8] or m[5])
end
function F.moves(items)
    return list(items, F.move)
end

-- 68: {id, rotate, angle, stime, fbx, fby}
function F.rotates(items)
    return list(items, function(r) return varint(r[1]) .. string.pack("<i2i4I4i2i2", r[2], r[3], r[4] or 0, r[5] or 0, r[6] or 0) end)
end

-- 76 (8-bit cells) and 77 (16-bit): id and {{x, y, size}, ...}
function F.layout8(id, cells)
    return varint(id) .. list(cells, function(c) return string.pack("BBB", c[1], c[2], c[3]) end)
end
function F.layout16(id, cells)
    return varint(id) .. list(cells, function(c) return string.pack("<i2i2B", c[1], c[2], c[3]) end)
end

-- 79: {id, x, y}
function F.steelGears(items)
    return list(items, function(g) return varint(g[1]) .. string.pack("<I2I2", g[2], g[3]) end)
end

-- 80: {id, flyTime, sx, sy, ex, ey, size, skin, protectCount}
function F.bullets(items)
    return list(items, function(b) return varint(b[1]) .. string.pack("<I4i2i2i2i2I2I2B", table.unpack(b, 2, 9)) end)
end

return F
