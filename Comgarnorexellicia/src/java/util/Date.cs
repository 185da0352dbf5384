using System;
using com.garnorex.ellicia;

namespace java.util
{
	//Provides a Date class to retrieve a time

	public class Date
	{
		/// <summary>
		/// The default is 1970-01-01 UTC without the 9-hour shift, which only setTime applies.
		/// </summary>
		public DateTime m_dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		//Constructors---------------------------------------------------------
		public Date()
		{
		}

		public Date(DateTime d)
		{
			m_dateTime = d;
		}

		public Date(long time)
		{
			setTime(time);
		}
		//Constructors---------------------------------------------------------

		//Changes the time
		//@param time The new time
		public void setTime(long time)
		{
			m_dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// An overflowing time keeps the epoch. The shift is added either way, so setTime(0)
			// gives 1970-01-01 09:00.
			try
			{
				m_dateTime = m_dateTime.AddMilliseconds(time);
			}
			catch (Exception)
			{
				Tools.trace("exception in setTime()");
			}
			// convert to Japan Time
			m_dateTime = m_dateTime.AddHours(9);
		}

		//Returns the current time
		//@return The current time [milliseconds since 0001-01-01]
		public long getTime()
		{
			// Example: setTime(0) followed by getTime() returns 62135629200000, because the count
			// starts at year 1 and includes the shift.
			long nResult = m_dateTime.Ticks / TimeSpan.TicksPerMillisecond;
			return nResult;
		}
	}

	public class Calendar
	{
		public const int SECOND = 0;
		public const int MINUTE = 1;
		public const int HOUR = 2;
		public const int DATE = 3;
		public const int HOUR_OF_DAY = 4;
		public const int DAY_OF_WEEK = 5;
		public const int DAY_OF_MONTH = 6;
		public const int MONTH = 7;
		public const int YEAR = 8;
		public const int DAY_OF_YEAR = 9;
		public const int WEEK_OF_MONTH = 10;
		public const int ERA = 11;

		private Date m_date;

		public static Calendar getInstance()
		{
			return new Calendar();
		}

		//Constructor----------------------------------------------------------
		public Calendar()
		{
			// This is local device time, not shifted the way setTime is.
			m_date = new Date(DateTime.Now);
		}
		//Constructor----------------------------------------------------------

		public void setTime(Date date) { m_date = date; }
		public Date getTime() { return m_date; }
		public void setTime(long time) { m_date = new Date(time); }

		//Returns the value of the input field
		//@param Calendar.SECOND
		//@param Calendar.MINUTE
		//@param Calendar.HOUR
		//@param Calendar.HOUR_OF_DAY
		//@param Calendar.DAY_OF_MONTH
		//@param Calendar.DATE
		//@return SECOND=0-59, MINUTE=0-59, HOUR=0-23, HOUR_OF_DAY=0-23, DATE=1-31
		public int get(int c)
		{
			switch (c)
			{
				case SECOND:		return m_date.m_dateTime.Second;
				case MINUTE:		return m_date.m_dateTime.Minute;
				case HOUR:			return m_date.m_dateTime.Hour; // 0, 12時間表示する場合はコンバート必要
				case HOUR_OF_DAY:	return m_date.m_dateTime.Hour;
				case DATE:			return m_date.m_dateTime.Day;
				// Sunday is 1 and Saturday is 7.
				case DAY_OF_WEEK:	return (int)m_date.m_dateTime.DayOfWeek + 1;
				case DAY_OF_MONTH:	return m_date.m_dateTime.Day;
				// January is 0 and December is 11.
				case MONTH:			return m_date.m_dateTime.Month - 1;
				case YEAR:			return m_date.m_dateTime.Year;
				// January 1st is 1.
				case DAY_OF_YEAR:	return m_date.m_dateTime.DayOfYear;
				// Weeks start on Sunday and week 1 holds the 1st, so Sunday the 3rd is in week 2
				// when the 1st is a Friday.
				case WEEK_OF_MONTH:	return (m_date.m_dateTime.Day - 1 + (int)m_date.m_dateTime.AddDays(1 - m_date.m_dateTime.Day).DayOfWeek) / 7 + 1;
				// Always AD, which is 1.
				case ERA:			return 1;
				default:			break;
			}
			// Unknown field codes give 0.
			return 0;
		}
	}

} // namespace java.util
