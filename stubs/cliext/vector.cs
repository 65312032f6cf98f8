// Stand-in for STL/CLR's cliext.vector<T> (the C++/CLI container library), which no machine here
// has: the members the program calls, kept in a List<T>.
using System;
using System.Collections.Generic;

namespace cliext
{
	public class vector<TValue> : IDisposable
	{
		private readonly List<TValue> items = new List<TValue>();

		public int _Mysize { get { return items.Count; } }

		public TValue this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		/// <summary>Inserts count copies of value before position where.</summary>
		public void insert_n(int where, int count, TValue value)
		{
			for (int n = 0; n < count; n++)
				items.Insert(where, value);
		}

		/// <summary>Removes the elements from first up to, not including, last.</summary>
		public void erase_n(int first, int last)
		{
			items.RemoveRange(first, last - first);
		}

		public void Dispose()
		{
			items.Clear();
		}
	}
}
