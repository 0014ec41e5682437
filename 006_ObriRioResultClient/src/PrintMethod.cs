using System;

namespace ObriRio.ResultClient
{
	/// <summary>
	/// Class for storing a print method to be printed
	/// </summary>
	public class PrintMethod
	{
		private string name;//Name of the print method
		/// <summary>
		/// Gets the type of the print
		/// </summary>
		/// <value>The type of the print.</value>
		public int PrintType { get; private set; }
		/// <summary>
		/// Initializes a new instance of the <see cref="PrintMethod"/> class.
		/// </summary>
		/// <param name="printType">Type of the print.</param>
		/// <param name="name">The name.</param>
		public PrintMethod(int printType, string name)
		{
			// PrintType is fixed at construction; only this class can set it.
			PrintType = printType;
			this.name = name;
		}
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// The name is what a list or combo box shows for this print method, because ToString
			// is what those controls display.
			return name;
		}
	}
}
