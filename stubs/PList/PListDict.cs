// Stand-in for the order a plist dict's keys come out of the engine's Hashtable: the same on every start.
using System.Collections;

/// <summary>
/// A Hashtable whose keys, values and entries come out in the order they were added, as they stand
/// in the plist or JSON text. The framework's string hashes change from one process to the next,
/// and with them a plain Hashtable's order; the engine's runtime gave the same order every start.
/// </summary>
public class PListDict : Hashtable, IEnumerable
{
	private ArrayList m_Keys = new ArrayList();

	public override void Add(object key, object value)
	{
		base.Add(key, value);
		m_Keys.Add(key);
	}

	public override object this[object key]
	{
		get { return base[key]; }
		set
		{
			if (!ContainsKey(key))
			{
				m_Keys.Add(key);
			}
			base[key] = value;
		}
	}

	public override void Remove(object key)
	{
		base.Remove(key);
		m_Keys.Remove(key);
	}

	public override void Clear()
	{
		base.Clear();
		m_Keys.Clear();
	}

	public override ICollection Keys
	{
		get { return new ArrayList(m_Keys); }
	}

	public override ICollection Values
	{
		get
		{
			ArrayList values = new ArrayList();
			foreach (object key in m_Keys)
			{
				values.Add(base[key]);
			}
			return values;
		}
	}

	public override IDictionaryEnumerator GetEnumerator()
	{
		ArrayList entries = new ArrayList();
		foreach (object key in m_Keys)
		{
			entries.Add(new DictionaryEntry(key, base[key]));
		}
		return new Entries(entries);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// Walks the entries in the order they were added.
	private class Entries : IDictionaryEnumerator
	{
		private ArrayList m_Entries;
		private int m_Index = -1;

		public Entries(ArrayList entries)
		{
			m_Entries = entries;
		}

		public DictionaryEntry Entry
		{
			get { return (DictionaryEntry)m_Entries[m_Index]; }
		}

		public object Key
		{
			get { return Entry.Key; }
		}

		public object Value
		{
			get { return Entry.Value; }
		}

		public object Current
		{
			get { return Entry; }
		}

		public bool MoveNext()
		{
			m_Index++;
			return m_Index < m_Entries.Count;
		}

		public void Reset()
		{
			m_Index = -1;
		}
	}
}
