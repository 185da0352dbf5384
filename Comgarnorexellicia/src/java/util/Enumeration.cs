using System;
using System.Collections;

namespace java.util
{
	//Enumeration of keys or values
	public class Enumeration
	{
		private IEnumerator m_iterator;

		//Constructors---------------------------------------------------------
		//Constructs an enumeration based on an system dictionary iterator
		public Enumeration(IEnumerator enumerator)
		{
			m_iterator = enumerator;
		}

		//@return Whether the enumeration has more elemetns
		public bool hasMoreElements()
		{
			if (m_iterator == null)
				return false;
			try
			{
				// Current throws before the first MoveNext and after the last element, and both
				// cases mean no more elements. The iterator must therefore be primed before it is
				// passed in.
				object o = m_iterator.Current;

				if (o == null)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (Exception e)
			{
				e = null;
				return false;
			}
		}

		//@return The next element
		public object nextElement()
		{
			// The element is taken before advancing, so check hasMoreElements first.
			object o = m_iterator.Current;

			try
			{
				m_iterator.MoveNext();
			}
			catch
			{
				m_iterator = null;
			}
			return o;
		}
	}
} // namespace java.util
