/*
 * Orders persons for ranking. Statuses 1 and 4 come first, ordered by ResultTime, and everyone
 * else is ordered by name. An optional mode puts persons with Outsider > 0 after the others.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.CalculationManager.Individual
{
	public class TimeComparer : IComparer<Person>
	{
		/// <summary>
		/// When false, the Outsider value is ignored.
		/// </summary>
		bool handleOutsiders;

		public TimeComparer()
		{
		}

		public TimeComparer(bool handleOutsiders)
		{
			this.handleOutsiders = handleOutsiders;
		}

		public int Compare(Person p1, Person p2)
		{
			// Any exception is traced and the pair compares as equal.
			try
			{
				if (p1.CheckingStatus == 1 || p1.CheckingStatus == 4)
				{
					if (p2.CheckingStatus != 1 && p2.CheckingStatus != 4)
					{
						return -1;
					}
				}
				if (p2.CheckingStatus == 1 || p2.CheckingStatus == 4)
				{
					if (p1.CheckingStatus != 1 && p1.CheckingStatus != 4)
					{
						return 1;
					}
				}

				// Both persons are unranked, so the name decides. In the else branch both are
				// ranked, because mixed pairs have already returned.
				if (p2.CheckingStatus != 1 && p2.CheckingStatus != 4
					&& p1.CheckingStatus != 1 && p1.CheckingStatus != 4)
				{
					return p1.Name.CompareTo(p2.Name);
				}
				else
				{
					// A result time below 1 counts as no time. Such persons go after timed ones
					// and are ordered among themselves by name.
					if (p1.ResultTime < 1 && p2.ResultTime < 1)
					{
						return p1.Name.CompareTo(p2.Name);
					}
					if (p1.ResultTime < 1 && p2.ResultTime >= 1)
					{
						return 1;
					}
					if (p1.ResultTime >= 1 && p2.ResultTime < 1)
					{
						return -1;
					}

					// In outsider mode, an outsider goes after a non-outsider whatever the times.
					// Two outsiders, or two non-outsiders, keep the time order.
					if (p1.ResultTime < p2.ResultTime)
					{
						if (handleOutsiders)
						{
							if (p1.Outsider > 0 && p2.Outsider > 0)
							{
								return -1;
							}
							else if (p1.Outsider > 0 && p2.Outsider < 1)
							{
								return 1;
							}
							else if (p1.Outsider < 1 && p2.Outsider > 0)
							{
								return -1;
							}
							else
							{
								return -1;
							}
						}
						else
						{
							return -1;
						}
					}
					else if (p1.ResultTime == p2.ResultTime)
					{
						// Equal times are broken by CompNo, lowest first. In outsider mode a
						// non-outsider still goes first.
						if (handleOutsiders)
						{
							if (p1.Outsider > 0 && p2.Outsider > 0)
							{
								if (p1.CompNo < p2.CompNo)
								{
									return -1;
								}
								else
								{
									return 1;
								}
							}
							else if (p1.Outsider > 0 && p2.Outsider < 1)
							{
								return 1;
							}
							else if (p1.Outsider < 1 && p2.Outsider > 0)
							{
								return -1;
							}
							else
							{
								if (p1.CompNo < p2.CompNo)
								{
									return -1;
								}
								else
								{
									return 1;
								}
							}
						}
						else
						{
							if (p1.CompNo < p2.CompNo)
							{
								return -1;
							}
							else
							{
								return 1;
							}
						}
					}
					else
					{
						// p1 is slower, so it goes later unless it is the only non-outsider in
						// outsider mode.
						if (handleOutsiders)
						{
							if (p1.Outsider > 0 && p2.Outsider > 0)
							{
								return 1;
							}
							else if (p1.Outsider > 0 && p2.Outsider < 1)
							{
								return 1;
							}
							else if (p1.Outsider < 1 && p2.Outsider > 0)
							{
								return -1;
							}
							else
							{
								return 1;
							}
						}
						else
						{
							return 1;
						}
					}
				}

			}
			catch (Exception ex) { ErrorHandler.Trace(ex); return 0; }
		}
	}
}
