/*
 * Orders items so that texts holding positive integers compare by value, putting "9" before "010",
 * and positive numbers come before negative ones; every other pair falls back to a
 * case-insensitive text comparison.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace ObriRio.DrameTra
{
	public class DefaultSort : IComparer
	{
	
		public DefaultSort()
		{
		}

		/// <summary>
		/// Default compare method for string formated ints or
		/// unformated strings. This function is used to sort 
		/// combo boxes because they can not handle strings
		/// with leading zeroes.
		/// </summary>
		/// <param name="x">object 1</param>
		/// <param name="y">object 2</param>
		/// <returns>result</returns>
		public int Compare(object x, object y)
		{
			string xc = x.ToString();
			string yc = y.ToString();
			
			// Zero doubles as the unparsed marker, so "0" and non-numeric text are handled alike.
			int xci = 0;
			int yci = 0;

			// Parse failures are swallowed, leaving the value at 0.
			try
			{
				xci = Convert.ToInt32(xc);
			}
			catch
			{
			}

			try
			{
				yci = Convert.ToInt32(yc);
			}
			catch
			{
			}

    		if(xci > 0  &&  yci > 0)
			{
				if(xci < yci)
				{
					return -1;
				}
				else if(xci == yci)
				{
					return 0;
				}
				else
				{
					return 1;
				}
			}
			else if(xci > 0  &&  yci < 0)
			{
				// entry for clear
				return -1;
			}
			else if(xci < 0  &&  yci > 0)
			{
				// entry for clear
				return 1;
			}
			
			// Reached when either value is zero or unparsed, or when both are negative: "abc"
			// against "5" compares as text.
			return String.Compare(xc, yc, true);
		}
	}
}
