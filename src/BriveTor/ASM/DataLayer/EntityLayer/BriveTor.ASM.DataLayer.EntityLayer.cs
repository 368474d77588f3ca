/*
 * Five entity classes map rows of the tables acl_session, act_action, act_action_complexity,
 * act_action_complexity_globalization and act_action_globalization onto objects built on
 * Entity<T>. Each static constructor registers the script namespace and numeric script ids that
 * base-class code resolves through SqlScripts; RetrieveAll shows that path for the retrieve-all
 * script. Column order is fixed per class and repeated in ObjectFactory, BindParams, Marshal and
 * Unmarshal, so those four must change together. Hash builds its own SQL instead of using a
 * registered script, and yields a whole-table checksum string.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml.Serialization;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
/// <summary>
/// One row of acl_session; key_id is tied to session_id.
/// </summary>
[System.Serializable]
public class acl_session : Entity<acl_session>
{
/// <summary>
/// Runs once per closed type before first use and fills the static script ids on
/// Entity&lt;acl_session&gt;; RetrieveAll below passes RetrieveAllSQL with Namespace to
/// SqlScripts.Singleton.GetSqlScript to get SQL text.
/// </summary>
static acl_session()
{
	Namespace = SqlScripts.BriveTorNamespace;
	CreateSQL = 327937;
	RetrieveSQL = 328193;
	RetrieveAllSQL = 328449;
	RetrieveByValAndSQL = 328450;
	RetrieveByValOrSQL = 328451;
	UpdateSQL = 328705;
	DeleteSQL = 328961;
}

//
// Overide Entity<T>
//
public override int key_id
{
	// Reads and writes go through session_id, so setting key_id also runs SetProp("session_id").
	get { return session_id; }
	set { session_id = value; }
}

private int m_session_id;
[SqlField]
public int session_id
{
	get { return this.m_session_id; }
	set
	{
		this.m_session_id = value;
		// Every setter records the property name via SetProp after storing the value; object
		// initializers in ObjectFactory go through these setters too.
		this.SetProp("session_id");
	}
}

private int m_application_id;
[SqlField]
public int application_id
{
	get { return this.m_application_id; }
	set
	{
		this.m_application_id = value;
		this.SetProp("application_id");
	}
}

private string m_description;
[SqlField]
public string description
{
	get { return this.m_description; }
	set
	{
		this.m_description = value;
		this.SetProp("description");
	}
}

/// <summary>
/// A new instance starts with the UTC construction time in both start and end until a value is
/// assigned or unmarshalled.
/// </summary>
private DateTime m_start = DateTime.Now.ToUniversalTime();
[SqlField]
public DateTime start
{
	get { return this.m_start; }
	set
	{
		this.m_start = value;
		this.SetProp("start");
	}
}

private DateTime m_end = DateTime.Now.ToUniversalTime();
[SqlField]
public DateTime end
{
	get { return this.m_end; }
	set
	{
		this.m_end = value;
		this.SetProp("end");
	}
}

public acl_session() { }

/// <summary>
/// Returns a checksum-style fingerprint of the whole table as text, or the literal "null" when
/// there is nothing to average. The command is set up on aTran.Cmd and replaces whatever text was
/// there.
/// </summary>
public static string Hash(Transaction aTran)
{
	aTran.CreateCommand();
	// Each row's BINARY_CHECKSUM is widened to BIGINT, scaled by 0x10000 (65536), then averaged
	// with integer AVG. Example: rows with checksums 1 and 2 give 65536 and 131072, average 98304,
	// returned as "98304". NOLOCK reads without shared locks, so rows still uncommitted can be
	// counted.
	string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[acl_session] WITH (nolock)";
	aTran.Cmd.CommandText = sql;
	aTran.Cmd.CommandType = CommandType.Text;
	object value = aTran.Cmd.ExecuteScalar();
	// AVG over zero rows is NULL, which ExecuteScalar returns as DBNull.Value.
	if (DBNull.Value == value) return "null";
	return (string)value;
}

/// <summary>
/// Builds an instance from one row of values in table column order: session_id, application_id,
/// description, start, end. Every slot is cast directly, so a DBNull in any position makes the cast
/// throw.
/// </summary>
protected static acl_session ObjectFactory(object[] aValues)
{
	acl_session object1 = new acl_session
	{
		session_id = (int)aValues[0],
		application_id = (int)aValues[1],
		description = (string)aValues[2],
		start = (DateTime)aValues[3],
		end = (DateTime)aValues[4],
	};
	return object1;
}

/// <summary>
/// Declares one parameter per column in the same order; size 0 is passed for fixed-width types, and
/// description is bound with size 512.
/// </summary>
protected static void BindParams(Transaction aTran)
{
	EntityBase.BindParam(aTran, "@session_id", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@description", DbType.String, 512);
	EntityBase.BindParam(aTran, "@start", DbType.DateTime, 0);
	EntityBase.BindParam(aTran, "@end", DbType.DateTime, 0);
}

/// <summary>
/// Passes each property value with its column index 0 to 4, matching the order in ObjectFactory and
/// BindParams.
/// </summary>
protected override void Marshal(Transaction aTran)
{
	this.Marshal(aTran, 0, session_id);
	this.Marshal(aTran, 1, application_id);
	this.Marshal(aTran, 2, description);
	this.Marshal(aTran, 3, start);
	this.Marshal(aTran, 4, end);
}

/// <summary>
/// Writes straight into the backing fields by ref, so, unlike ObjectFactory, no SetProp call
/// happens while loading.
/// </summary>
protected override void Unmarshal(Transaction aTran)
{
	this.Unmarshal(aTran, ref m_session_id, 0);
	this.Unmarshal(aTran, ref m_application_id, 1);
	this.Unmarshal(aTran, ref m_description, 2);
	this.Unmarshal(aTran, ref m_start, 3);
	this.Unmarshal(aTran, ref m_end, 4);
}

/// <summary>
/// Loads every row, using the registered retrieve-all script rather than inline SQL.
/// </summary>
public static acl_session[] RetrieveAll(Transaction aTran)
{
	// A fresh command from the provider factory replaces aTran.Cmd before its text and type are
	// set.
	aTran.Cmd = aTran.ProviderFactory.CreateCommand();
	aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<acl_session>.Namespace, Entity<acl_session>.RetrieveAllSQL);
	aTran.Cmd.CommandType = System.Data.CommandType.Text;
	return Entity<acl_session>.ExecuteAndConstructArray(aTran);
}


}
}

namespace BriveTor.ASM.DataLayer.EntityLayer
{
/// <summary>
/// One row of act_action; key_id is tied to action_id.
/// </summary>
[System.Serializable]
public class act_action : Entity<act_action>
{
/// <summary>
/// Same registration pattern as acl_session, with this class's own script ids.
/// </summary>
static act_action()
{
	Namespace = SqlScripts.BriveTorNamespace;
	CreateSQL = 393473;
	RetrieveSQL = 393729;
	RetrieveAllSQL = 393985;
	RetrieveByValAndSQL = 393986;
	RetrieveByValOrSQL = 393987;
	UpdateSQL = 394241;
	DeleteSQL = 394497;
}

//
// Overide Entity<T>
//
public override int key_id
{
	get { return action_id; }
	set { action_id = value; }
}

private int m_action_id;
[SqlField]
public int action_id
{
	get { return this.m_action_id; }
	set
	{
		this.m_action_id = value;
		this.SetProp("action_id");
	}
}

private string m_identifier;
[SqlField]
public string identifier
{
	get { return this.m_identifier; }
	set
	{
		this.m_identifier = value;
		this.SetProp("identifier");
	}
}

private string m_name;
[SqlField]
public string name
{
	get { return this.m_name; }
	set
	{
		this.m_name = value;
		this.SetProp("name");
	}
}

private string m_description;
[SqlField]
public string description
{
	get { return this.m_description; }
	set
	{
		this.m_description = value;
		this.SetProp("description");
	}
}

private int m_action_complexity_id;
[SqlField]
public int action_complexity_id
{
	get { return this.m_action_complexity_id; }
	set
	{
		this.m_action_complexity_id = value;
		this.SetProp("action_complexity_id");
	}
}

private int m_rag;
[SqlField]
public int rag
{
	get { return this.m_rag; }
	set
	{
		this.m_rag = value;
		this.SetProp("rag");
	}
}

private bool m_is_system;
[SqlField]
public bool is_system
{
	get { return this.m_is_system; }
	set
	{
		this.m_is_system = value;
		this.SetProp("is_system");
	}
}

public act_action() { }

public static string Hash(Transaction aTran)
{
	aTran.CreateCommand();
	string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[act_action] WITH (nolock)";
	aTran.Cmd.CommandText = sql;
	aTran.Cmd.CommandType = CommandType.Text;
	object value = aTran.Cmd.ExecuteScalar();
	if (DBNull.Value == value) return "null";
	return (string)value;
}

/// <summary>
/// Column order is action_id, identifier, name, description, action_complexity_id, rag, is_system.
/// </summary>
protected static act_action ObjectFactory(object[] aValues)
{
	act_action object1 = new act_action
	{
		action_id = (int)aValues[0],
		identifier = (string)aValues[1],
		name = (string)aValues[2],
		description = aValues[3] == DBNull.Value ? (string)null : (string)aValues[3],
		action_complexity_id = (int)aValues[4],
		rag = (int)aValues[5],
		is_system = (bool)aValues[6],
	};
	return object1;
}

/// <summary>
/// String sizes here are 64 for identifier, 128 for name and 1024 for description.
/// </summary>
protected static void BindParams(Transaction aTran)
{
	EntityBase.BindParam(aTran, "@action_id", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@identifier", DbType.String, 64);
	EntityBase.BindParam(aTran, "@name", DbType.String, 128);
	EntityBase.BindParam(aTran, "@description", DbType.String, 1024);
	EntityBase.BindParam(aTran, "@action_complexity_id", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@rag", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@is_system", DbType.Boolean, 0);
}

/// <summary>
/// Indices 0 to 6 follow the same column order as ObjectFactory.
/// </summary>
protected override void Marshal(Transaction aTran)
{
	this.Marshal(aTran, 0, action_id);
	this.Marshal(aTran, 1, identifier);
	this.Marshal(aTran, 2, name);
	this.Marshal(aTran, 3, description);
	this.Marshal(aTran, 4, action_complexity_id);
	this.Marshal(aTran, 5, rag);
	this.Marshal(aTran, 6, is_system);
}

/// <summary>
/// Loads the seven backing fields by index without going through the setters.
/// </summary>
protected override void Unmarshal(Transaction aTran)
{
	this.Unmarshal(aTran, ref m_action_id, 0);
	this.Unmarshal(aTran, ref m_identifier, 1);
	this.Unmarshal(aTran, ref m_name, 2);
	this.Unmarshal(aTran, ref m_description, 3);
	this.Unmarshal(aTran, ref m_action_complexity_id, 4);
	this.Unmarshal(aTran, ref m_rag, 5);
	this.Unmarshal(aTran, ref m_is_system, 6);
}

/// <summary>
/// Same retrieval path as acl_session.RetrieveAll, typed to act_action.
/// </summary>
public static act_action[] RetrieveAll(Transaction aTran)
{
	aTran.Cmd = aTran.ProviderFactory.CreateCommand();
	aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<act_action>.Namespace, Entity<act_action>.RetrieveAllSQL);
	aTran.Cmd.CommandType = System.Data.CommandType.Text;
	return Entity<act_action>.ExecuteAndConstructArray(aTran);
}


}
}

namespace BriveTor.ASM.DataLayer.EntityLayer
{
/// <summary>
/// One row of act_action_complexity; key_id is tied to action_complexity_id, the same column that
/// act_action refers to by that name.
/// </summary>
[System.Serializable]
public class act_action_complexity : Entity<act_action_complexity>
{
/// <summary>
/// Registers this class's script ids under the shared namespace.
/// </summary>
static act_action_complexity()
{
	Namespace = SqlScripts.BriveTorNamespace;
	CreateSQL = 459009;
	RetrieveSQL = 459265;
	RetrieveAllSQL = 459521;
	RetrieveByValAndSQL = 459522;
	RetrieveByValOrSQL = 459523;
	UpdateSQL = 459777;
	DeleteSQL = 460033;
}

//
// Overide Entity<T>
//
public override int key_id
{
	get { return action_complexity_id; }
	set { action_complexity_id = value; }
}

private int m_action_complexity_id;
[SqlField]
public int action_complexity_id
{
	get { return this.m_action_complexity_id; }
	set
	{
		this.m_action_complexity_id = value;
		this.SetProp("action_complexity_id");
	}
}

private string m_identifier;
[SqlField]
public string identifier
{
	get { return this.m_identifier; }
	set
	{
		this.m_identifier = value;
		this.SetProp("identifier");
	}
}

private string m_name;
[SqlField]
public string name
{
	get { return this.m_name; }
	set
	{
		this.m_name = value;
		this.SetProp("name");
	}
}

private string m_description;
[SqlField]
public string description
{
	get { return this.m_description; }
	set
	{
		this.m_description = value;
		this.SetProp("description");
	}
}

public act_action_complexity() { }

public static string Hash(Transaction aTran)
{
	aTran.CreateCommand();
	string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[act_action_complexity] WITH (nolock)";
	aTran.Cmd.CommandText = sql;
	aTran.Cmd.CommandType = CommandType.Text;
	object value = aTran.Cmd.ExecuteScalar();
	if (DBNull.Value == value) return "null";
	return (string)value;
}

/// <summary>
/// All four slots are cast directly, so description must be non-null here, unlike in act_action.
/// </summary>
protected static act_action_complexity ObjectFactory(object[] aValues)
{
	act_action_complexity object1 = new act_action_complexity
	{
		action_complexity_id = (int)aValues[0],
		identifier = (string)aValues[1],
		name = (string)aValues[2],
		description = (string)aValues[3],
	};
	return object1;
}

/// <summary>
/// Binds the four columns in the same order as ObjectFactory, with sizes 64, 128 and 1024 for the
/// strings.
/// </summary>
protected static void BindParams(Transaction aTran)
{
	EntityBase.BindParam(aTran, "@action_complexity_id", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@identifier", DbType.String, 64);
	EntityBase.BindParam(aTran, "@name", DbType.String, 128);
	EntityBase.BindParam(aTran, "@description", DbType.String, 1024);
}

/// <summary>
/// Indices 0 to 3 match the column order above.
/// </summary>
protected override void Marshal(Transaction aTran)
{
	this.Marshal(aTran, 0, action_complexity_id);
	this.Marshal(aTran, 1, identifier);
	this.Marshal(aTran, 2, name);
	this.Marshal(aTran, 3, description);
}

/// <summary>
/// Fills the backing fields directly from positions 0 to 3.
/// </summary>
protected override void Unmarshal(Transaction aTran)
{
	this.Unmarshal(aTran, ref m_action_complexity_id, 0);
	this.Unmarshal(aTran, ref m_identifier, 1);
	this.Unmarshal(aTran, ref m_name, 2);
	this.Unmarshal(aTran, ref m_description, 3);
}

/// <summary>
/// Same retrieval path, typed to act_action_complexity.
/// </summary>
public static act_action_complexity[] RetrieveAll(Transaction aTran)
{
	aTran.Cmd = aTran.ProviderFactory.CreateCommand();
	aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<act_action_complexity>.Namespace, Entity<act_action_complexity>.RetrieveAllSQL);
	aTran.Cmd.CommandType = System.Data.CommandType.Text;
	return Entity<act_action_complexity>.ExecuteAndConstructArray(aTran);
}


}
}

namespace BriveTor.ASM.DataLayer.EntityLayer
{
/// <summary>
/// One row of act_action_complexity_globalization, carrying name, description and identifier for an
/// action_complexity_id and a locale value.
/// </summary>
[System.Serializable]
public class act_action_complexity_globalization : Entity<act_action_complexity_globalization>
{
/// <summary>
/// Registers this class's script ids under the shared namespace.
/// </summary>
static act_action_complexity_globalization()
{
	Namespace = SqlScripts.BriveTorNamespace;
	CreateSQL = 24314113;
	RetrieveSQL = 24314369;
	RetrieveAllSQL = 24314625;
	RetrieveByValAndSQL = 24314626;
	RetrieveByValOrSQL = 24314627;
	UpdateSQL = 24314881;
	DeleteSQL = 24315137;
}

//
// Overide Entity<T>
//
public override int key_id
{
	// Reads and writes go through action_complexity_globalization_id and its SetProp call.
	get { return action_complexity_globalization_id; }
	set { action_complexity_globalization_id = value; }
}

private int m_action_complexity_globalization_id;
[SqlField]
public int action_complexity_globalization_id
{
	get { return this.m_action_complexity_globalization_id; }
	set
	{
		this.m_action_complexity_globalization_id = value;
		this.SetProp("action_complexity_globalization_id");
	}
}

private int m_action_complexity_id;
[SqlField]
public int action_complexity_id
{
	get { return this.m_action_complexity_id; }
	set
	{
		this.m_action_complexity_id = value;
		this.SetProp("action_complexity_id");
	}
}

private int m_locale;
[SqlField]
public int locale
{
	get { return this.m_locale; }
	set
	{
		this.m_locale = value;
		this.SetProp("locale");
	}
}

private string m_name;
[SqlField]
public string name
{
	get { return this.m_name; }
	set
	{
		this.m_name = value;
		this.SetProp("name");
	}
}

private string m_description;
[SqlField]
public string description
{
	get { return this.m_description; }
	set
	{
		this.m_description = value;
		this.SetProp("description");
	}
}

private string m_identifier;
[SqlField]
public string identifier
{
	get { return this.m_identifier; }
	set
	{
		this.m_identifier = value;
		this.SetProp("identifier");
	}
}

public act_action_complexity_globalization() { }

public static string Hash(Transaction aTran)
{
	aTran.CreateCommand();
	string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[act_action_complexity_globalization] WITH (nolock)";
	aTran.Cmd.CommandText = sql;
	aTran.Cmd.CommandType = CommandType.Text;
	object value = aTran.Cmd.ExecuteScalar();
	if (DBNull.Value == value) return "null";
	return (string)value;
}

/// <summary>
/// Column order is id, action_complexity_id, locale, name, description, identifier; identifier is
/// last here, unlike in act_action_complexity where it is second.
/// </summary>
protected static act_action_complexity_globalization ObjectFactory(object[] aValues)
{
	act_action_complexity_globalization object1 = new act_action_complexity_globalization
	{
		action_complexity_globalization_id = (int)aValues[0],
		action_complexity_id = (int)aValues[1],
		locale = (int)aValues[2],
		name = (string)aValues[3],
		description = (string)aValues[4],
		identifier = aValues[5] == DBNull.Value ? (string)null : (string)aValues[5],
	};
	return object1;
}

/// <summary>
/// Order matches ObjectFactory, so identifier is bound last with size 64.
/// </summary>
protected static void BindParams(Transaction aTran)
{
	EntityBase.BindParam(aTran, "@action_complexity_globalization_id", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@action_complexity_id", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@locale", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@name", DbType.String, 128);
	EntityBase.BindParam(aTran, "@description", DbType.String, 1024);
	EntityBase.BindParam(aTran, "@identifier", DbType.String, 64);
}

/// <summary>
/// Indices 0 to 5 follow the globalization column order, not act_action_complexity's.
/// </summary>
protected override void Marshal(Transaction aTran)
{
	this.Marshal(aTran, 0, action_complexity_globalization_id);
	this.Marshal(aTran, 1, action_complexity_id);
	this.Marshal(aTran, 2, locale);
	this.Marshal(aTran, 3, name);
	this.Marshal(aTran, 4, description);
	this.Marshal(aTran, 5, identifier);
}

/// <summary>
/// Loads the six backing fields by position without SetProp.
/// </summary>
protected override void Unmarshal(Transaction aTran)
{
	this.Unmarshal(aTran, ref m_action_complexity_globalization_id, 0);
	this.Unmarshal(aTran, ref m_action_complexity_id, 1);
	this.Unmarshal(aTran, ref m_locale, 2);
	this.Unmarshal(aTran, ref m_name, 3);
	this.Unmarshal(aTran, ref m_description, 4);
	this.Unmarshal(aTran, ref m_identifier, 5);
}

/// <summary>
/// Same retrieval path, typed to act_action_complexity_globalization.
/// </summary>
public static act_action_complexity_globalization[] RetrieveAll(Transaction aTran)
{
	aTran.Cmd = aTran.ProviderFactory.CreateCommand();
	aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<act_action_complexity_globalization>.Namespace, Entity<act_action_complexity_globalization>.RetrieveAllSQL);
	aTran.Cmd.CommandType = System.Data.CommandType.Text;
	return Entity<act_action_complexity_globalization>.ExecuteAndConstructArray(aTran);
}


}
}

namespace BriveTor.ASM.DataLayer.EntityLayer
{
/// <summary>
/// One row of act_action_globalization: localized name, description and identifier for an action_id
/// and a locale value.
/// </summary>
[System.Serializable]
public class act_action_globalization : Entity<act_action_globalization>
{
/// <summary>
/// Registers this class's script ids under the shared namespace.
/// </summary>
static act_action_globalization()
{
	Namespace = SqlScripts.BriveTorNamespace;
	CreateSQL = 24379649;
	RetrieveSQL = 24379905;
	RetrieveAllSQL = 24380161;
	RetrieveByValAndSQL = 24380162;
	RetrieveByValOrSQL = 24380163;
	UpdateSQL = 24380417;
	DeleteSQL = 24380673;
}

//
// Overide Entity<T>
//
public override int key_id
{
	// Reads and writes go through action_globalization_id and its SetProp call.
	get { return action_globalization_id; }
	set { action_globalization_id = value; }
}

private int m_action_globalization_id;
[SqlField]
public int action_globalization_id
{
	get { return this.m_action_globalization_id; }
	set
	{
		this.m_action_globalization_id = value;
		this.SetProp("action_globalization_id");
	}
}

private int m_action_id;
[SqlField]
public int action_id
{
	get { return this.m_action_id; }
	set
	{
		this.m_action_id = value;
		this.SetProp("action_id");
	}
}

private int m_locale;
[SqlField]
public int locale
{
	get { return this.m_locale; }
	set
	{
		this.m_locale = value;
		this.SetProp("locale");
	}
}

private string m_name;
[SqlField]
public string name
{
	get { return this.m_name; }
	set
	{
		this.m_name = value;
		this.SetProp("name");
	}
}

private string m_description;
[SqlField]
public string description
{
	get { return this.m_description; }
	set
	{
		this.m_description = value;
		this.SetProp("description");
	}
}

private string m_identifier;
[SqlField]
public string identifier
{
	get { return this.m_identifier; }
	set
	{
		this.m_identifier = value;
		this.SetProp("identifier");
	}
}

public act_action_globalization() { }

public static string Hash(Transaction aTran)
{
	aTran.CreateCommand();
	string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[act_action_globalization] WITH (nolock)";
	aTran.Cmd.CommandText = sql;
	aTran.Cmd.CommandType = CommandType.Text;
	object value = aTran.Cmd.ExecuteScalar();
	if (DBNull.Value == value) return "null";
	return (string)value;
}

/// <summary>
/// Same column layout as act_action_complexity_globalization, but with action_id in position 1.
/// </summary>
protected static act_action_globalization ObjectFactory(object[] aValues)
{
	act_action_globalization object1 = new act_action_globalization
	{
		action_globalization_id = (int)aValues[0],
		action_id = (int)aValues[1],
		locale = (int)aValues[2],
		name = (string)aValues[3],
		description = aValues[4] == DBNull.Value ? (string)null : (string)aValues[4],
		identifier = aValues[5] == DBNull.Value ? (string)null : (string)aValues[5],
	};
	return object1;
}

/// <summary>
/// Binds in column order with size 128 for name, 1024 for description and 64 for identifier.
/// </summary>
protected static void BindParams(Transaction aTran)
{
	EntityBase.BindParam(aTran, "@action_globalization_id", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@action_id", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@locale", DbType.Int32, 0);
	EntityBase.BindParam(aTran, "@name", DbType.String, 128);
	EntityBase.BindParam(aTran, "@description", DbType.String, 1024);
	EntityBase.BindParam(aTran, "@identifier", DbType.String, 64);
}

/// <summary>
/// Indices 0 to 5 follow the same order as ObjectFactory and BindParams.
/// </summary>
protected override void Marshal(Transaction aTran)
{
	this.Marshal(aTran, 0, action_globalization_id);
	this.Marshal(aTran, 1, action_id);
	this.Marshal(aTran, 2, locale);
	this.Marshal(aTran, 3, name);
	this.Marshal(aTran, 4, description);
	this.Marshal(aTran, 5, identifier);
}

/// <summary>
/// Fills the backing fields directly by position, bypassing the setters.
/// </summary>
protected override void Unmarshal(Transaction aTran)
{
	this.Unmarshal(aTran, ref m_action_globalization_id, 0);
	this.Unmarshal(aTran, ref m_action_id, 1);
	this.Unmarshal(aTran, ref m_locale, 2);
	this.Unmarshal(aTran, ref m_name, 3);
	this.Unmarshal(aTran, ref m_description, 4);
	this.Unmarshal(aTran, ref m_identifier, 5);
}

/// <summary>
/// Same retrieval path, typed to act_action_globalization.
/// </summary>
public static act_action_globalization[] RetrieveAll(Transaction aTran)
{
	aTran.Cmd = aTran.ProviderFactory.CreateCommand();
	aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<act_action_globalization>.Namespace, Entity<act_action_globalization>.RetrieveAllSQL);
	aTran.Cmd.CommandType = System.Data.CommandType.Text;
	return Entity<act_action_globalization>.ExecuteAndConstructArray(aTran);
}


}
}
