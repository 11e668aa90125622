using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Bravonex.Lib.Xkomachi
{
	/// <summary>
	/// Named flags, saved as bytes; a name never set reads as false.
	/// </summary>
	public class VarTable
	{
		readonly Dictionary<string, bool> vars = new Dictionary<string, bool>();

		public VarTable()
		{
		}

		public VarTable(byte[] bytes)
		{
			foreach (var line in Encoding.UTF8.GetString(bytes).Split('\n').Where(l => l.Length > 0))
			{
				var at = line.LastIndexOf('\t');
				vars[line.Substring(0, at)] = line.Substring(at + 1) == "1";
			}
		}

		/// <summary>
		/// The value as an IBoolType; set with a bool.
		/// </summary>
		public object this[string name]
		{
			get
			{
				bool value;
				return new BoolValue(vars.TryGetValue(name, out value) && value);
			}
			set { vars[name] = (bool)value; }
		}

		public byte[] ToBytes()
		{
			return Encoding.UTF8.GetBytes(string.Concat(vars.Select(v => v.Key + "\t" + (v.Value ? "1" : "0") + "\n")));
		}

		class BoolValue : IBoolType
		{
			readonly bool value;

			public BoolValue(bool value)
			{
				this.value = value;
			}

			public bool ToBool()
			{
				return value;
			}
		}
	}
}
