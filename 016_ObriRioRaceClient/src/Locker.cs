/*
 * Keeps the race client's UI lock code in a lock file (*.elk) in the program folder, so a lock
 * survives a restart. Taken from the lock-file methods of the older MainForm (MainForm.2.cs).
 */
using System;
using System.IO;
using System.Windows.Forms;
using log4net;

namespace ObriRio.RaceClient
{
	/// <summary>
	/// Reads, creates and deletes the lock file and remembers the current lock code.
	/// </summary>
	public class Locker
	{
		private static readonly ILog log = LogManager.GetLogger("Locker");

		/// <summary>
		/// 0 means no lock code is set.
		/// </summary>
		private int currentLockKey = 0;

		public Locker()
		{
		}

		/// <summary>
		/// Current lock code, 0 when not locked.
		/// </summary>
		public int CurrentLockKey
		{
			get { return currentLockKey; }
		}

		/// <summary>
		/// The lock key is read back from the first .elk file in the program folder whose name is
		/// longer than four characters. Two characters are stripped from each end. Example: "371234
		/// 52"-style name "371234" + "52", that is "37123452.elk", gives "123452" without extension
		/// "37123452", and Substring(2, 8 - 4) yields "1234". When a code is found, lockCallback is
		/// called with true.
		/// </summary>
		public void ReadCurrentLockFile(Action<bool> lockCallback)
		{
			try
			{
				string fileName = Application.StartupPath;
				if (!fileName.EndsWith("" + Path.DirectorySeparatorChar))
				{
					fileName += Path.DirectorySeparatorChar;
				}
				string[] files = Directory.GetFiles(fileName, "*.elk");
				if (files != null && files.Length > 0)
				{
					foreach (string file in files)
					{
						string actual = Path.GetFileNameWithoutExtension(file);
						if (actual.Length > 4)
						{
							currentLockKey = Convert.ToInt32(actual.Substring(2, actual.Length - 4));
							lockCallback(true);
							break;
						}
					}
				}
			}
			catch (Exception x)
			{
				log.Info("Locker::ReadCurrentLockFile() " + x.Message);
			}
		}

		/// <summary>
		/// Deletes the first .elk file whose full path contains the current code's digits, then
		/// clears the current code.
		/// </summary>
		public void DeleteLockFile()
		{
			try
			{
				string fileName = Application.StartupPath;
				if (!fileName.EndsWith("" + Path.DirectorySeparatorChar))
				{
					fileName += Path.DirectorySeparatorChar;
				}
				string[] files = Directory.GetFiles(fileName, "*.elk");
				if (files != null && files.Length > 0)
				{
					foreach (string file in files)
					{
						if (file.Contains(currentLockKey.ToString()))
						{
							File.Delete(file);
							break;
						}
					}
				}
			}
			catch (Exception x)
			{
				log.Info("Locker::DeleteLockFile() " + x.Message);
			}
			currentLockKey = 0;
		}

		/// <summary>
		/// Makes code the current code and creates its lock file. The file name is two digits, then
		/// the code, then two more digits, then ".elk", matching what ReadCurrentLockFile strips.
		/// Random is seeded with the code, so the same code always produces the same name, and
		/// Next(0, 9) gives digits 0 to 8.
		/// </summary>
		public void CreateLockFile(int code)
		{
			currentLockKey = code;
			try
			{
				string fileName = Application.StartupPath;
				if (!fileName.EndsWith("" + Path.DirectorySeparatorChar))
				{
					fileName += Path.DirectorySeparatorChar;
				}
				Random random = new Random(code);
				fileName += random.Next(0, 9).ToString();
				fileName += random.Next(0, 9).ToString();
				fileName += code.ToString();
				fileName += random.Next(0, 9).ToString();
				fileName += random.Next(0, 9).ToString();
				fileName += ".elk";

				FileStream file = File.Create(fileName);
				file.Close();
			}
			catch (Exception x)
			{
				log.Info("Locker::CreateLockFile() " + x.Message);
			}
		}
	}
}
