/*
 * Interns nonempty strings as numbers and maps numbers back. getNumber gives each new string the
 * next number and appends it to a list at that same index, so getString can read it back; a number
 * outside the range gives null. Zero stands for the empty string, held in slot 0. Both methods
 * lock one gate, which keeps the map, the list and the counter in step.
 */
using System.Collections.Generic;

namespace DXMLBase
{
	public class AtomCache
	{
		private const int CACHE_INITIAL_SIZE = 64;
		private object gate = new object();
		private IDictionary<string, int> map;
		private int maxEntry = 1;
		private List<string> stringCache;

		public AtomCache()
			: this(CACHE_INITIAL_SIZE)
		{
		}

		public AtomCache(int cacheSize)
			: this(new Dictionary<string, int>(), cacheSize)
		{
		}

		public AtomCache(IDictionary<string, int> mapImpl, int cacheSize)
		{
			map = mapImpl;
			stringCache = new List<string>(cacheSize);
			stringCache.Add("");
		}

		public virtual int getNumber(string str)
		{
			if (str.Length == 0)
				return 0;
			lock (gate)
			{
				int result = 0;
				if (map.TryGetValue(str, out result))
					return result;
				map[str] = maxEntry;
				stringCache.Add(str);
				return maxEntry++;
			}
		}

		public virtual string getString(int number)
		{
			if (number == 0)
				return "";
			lock (gate)
				return 0 <= number && number < maxEntry ? stringCache[number] : null;
		}
	}
}
