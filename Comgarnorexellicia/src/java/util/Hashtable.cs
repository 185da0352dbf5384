using System;
using System.Collections;

namespace java.util
{
	//Provides a 'Hashtable' class

	public class Hashtable
	{
		//Data members-----------------------------------------------------------
		//Contains the system hash table object
		private System.Collections.Hashtable m_hash;
		//Data members-----------------------------------------------------------

		//Constructors-----------------------------------------------------------
		//Constructs a 'Hashtable' object
		public Hashtable()
		{
			m_hash = new System.Collections.Hashtable();
		}
		//Constructors-----------------------------------------------------------

		//@return The system hash table object
		public System.Collections.Hashtable getCsHashTable()
		{
			return m_hash;
		}

		//Returns the value which has the key 'key'
		//@param key The lookup key
		//@return The value which has the key 'key'
		public object get(object key)
		{
			try
			{
				// A null key makes ContainsKey throw, and the catch turns that into a null result.
				if (m_hash.ContainsKey(key))
				{
					return m_hash[key];
				}
			}
			catch (Exception e)
			{
				e = null;
			}
			return null;
		}

		//Stores a value and its key
		//@param key The lookup key
		//@param value The value to store
		public void put(object key, object value)
		{
			try
			{
				// An existing key is overwritten, and a null key is silently ignored.
				m_hash[key] = value;
			}
			catch (Exception e)
			{
				e = null;
			}
		}

		//Returns a enumeration containing all the keys
		//@return A enumeration containing all the keys
		public Enumeration keys()
		{
			IEnumerator e = m_hash.Keys.GetEnumerator();
			// This primes the iterator, because Enumeration reads Current before it advances.
			e.MoveNext();
			return new Enumeration(e);
		}

		//Remove the hash table element whose key equals key.
		//@param key The key whose element is to be removed from the hash table.
		public void remove(object key)
		{
			// Unlike get and put, a null key here throws ArgumentNullException.
			m_hash.Remove(key);
		}

		//Returns the number of elements in this hashtable object.
		public int size()
		{
			try
			{
				return m_hash.Count;
			}
			catch (Exception e)
			{
				e = null;
				return 0;
			}
		}

		//Removes all elements from the hash table.
		public void clear()
		{
			m_hash.Clear();
		}
	}
} // namespace java.util
