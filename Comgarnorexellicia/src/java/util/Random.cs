namespace java.util
{
	public class Random
	{
		private System.Random m_random;

		//@param The seed for random number generator
		public Random(int a)
		{
			m_random = new System.Random(a);
		}

		//@return a random value
		public int nextInt()
		{
			return m_random.Next();
		}

		//@param Give a number to limit max value.
		//@return a random value range from zero to object number.
		public int nextInt(int n)
		{
			// Next() is never negative, so for n = 7 the result is 0 to 6. An n of 0 throws
			// DivideByZeroException.
			return m_random.Next() % n;
		}

		//@return a random Float value range 0.0 to 1.0
		public float nextFloat()
		{
			return (float)m_random.NextDouble();
		}
	}

} // namespace java.util
