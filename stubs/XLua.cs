// Stand-in for xLua (XLua): LuaEnv and LuaTable handed on to the MoonSharp interpreter, with a CS
// global that finds C# types by name. Hotfix patching is not rebuilt: the attributes only mark.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;
using MoonSharp.Interpreter.Loaders;

namespace XLua;

public class HotfixAttribute : Attribute
{
}

public enum GenFlag { No }

public class LuaCallCSharpAttribute : Attribute
{
    public LuaCallCSharpAttribute(GenFlag flag)
    {
    }
}

public class LuaEnv
{
    public delegate byte[] CustomLoader(ref string filepath);

    private readonly Script m_Script = new Script();
    private readonly RequireLoader m_Loader = new RequireLoader();

    public LuaEnv()
    {
        UserData.RegistrationPolicy = InteropRegistrationPolicy.Automatic;
        m_Script.Options.ScriptLoader = m_Loader;
        // CS.A.B: a name that is no type is a namespace, a table of its own.
        DynValue makeCS = m_Script.DoString("return function(find) local function ns(p) return setmetatable({}, { __index = function(t, k) local n = p and p .. '.' .. k or k local v = find(n) or ns(n) rawset(t, k, v) return v end }) end return ns(nil) end");
        m_Script.Globals["CS"] = m_Script.Call(makeCS, DynValue.NewCallback((context, args) =>
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(args[0].String)).FirstOrDefault(t => t != null);
            return type == null ? DynValue.Nil : UserData.CreateStatic(type);
        }));
    }

    public LuaTable Global => new LuaTable(m_Script.Globals);

    public void AddLoader(CustomLoader loader) => m_Loader.m_Loaders.Add(loader);

    public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null) => new[] { m_Script.DoString(chunk, env?.m_Table, chunkName).ToObject() };

    public LuaTable NewTable() => new LuaTable(new Table(m_Script));

    // No Lua garbage to step: MoonSharp's values live on the .NET heap.
    public void Tick()
    {
    }

    // Lua's require asks the added loaders in turn.
    private class RequireLoader : ScriptLoaderBase
    {
        public readonly List<CustomLoader> m_Loaders = new();

        public override string ResolveModuleName(string modname, Table globalContext) => modname;

        public override bool ScriptFileExists(string name) => true;

        public override object LoadFile(string file, Table globalContext)
        {
            foreach (CustomLoader loader in m_Loaders)
            {
                byte[] bytes = loader(ref file);
                if (bytes != null)
                {
                    return Encoding.UTF8.GetString(bytes);
                }
            }
            throw new ScriptRuntimeException("module '" + file + "' not found");
        }
    }
}

public class LuaTable : IDisposable
{
    internal readonly Table m_Table;

    internal LuaTable(Table table) => m_Table = table;

    public void Set(string key, object value) => m_Table.Set(key, value is LuaTable table ? DynValue.NewTable(table.m_Table) : DynValue.FromObject(m_Table.OwnerScript, value));

    // A Lua function comes back as an Action.
    public T Get<T>(string key)
    {
        DynValue value = m_Table.Get(key);
        return value.Type == DataType.Function ? (T)(object)new Action(() => value.Function.Call()) : value.ToObject<T>();
    }

    public void Get<T>(string key, out T value) => value = Get<T>(key);

    public void SetMetaTable(LuaTable metaTable) => m_Table.MetaTable = metaTable.m_Table;

    public void Dispose()
    {
    }
}
