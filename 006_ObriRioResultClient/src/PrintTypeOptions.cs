/*
 * Names for the output types a print can go to, as OtherDayPrintForm offers them. They are the
 * PrintObject.PRINT_TYPE_* flags, so they go straight into PrintObject.SupportsPrintType,
 * PrintMethod and PrintSettings.PrintType.
 */
namespace ObriRio.ResultClient
{
	public static class PrintTypeOptions
	{
		public const int Printer = PrintObject.PRINT_TYPE_PRINTER;
		public const int Preview = PrintObject.PRINT_TYPE_PREVIEW;
		public const int HTML = PrintObject.PRINT_TYPE_HTML;
		public const int File = PrintObject.PRINT_TYPE_FILE;
	}
}
