/*
 * Public constants for the EMIT card layout, with the same values EmitParser keeps privately: the
 * 0xDF mask, the ten-byte header length, the 217-byte full frame and the byte offsets within the
 * frame.
 */
namespace ObriRio.EmitReader
{
    /// <summary>
    /// The header covers offsets 0 to 9, with card bytes at 2 to 4 and production week and year at
    /// 6 and 7. Punch slots run from 0x0A (10) to 0x9F (159) in steps of three, which gives 50
    /// slots. Valid card numbers lie between 201 and 999999.
    /// </summary>
    public class EmitProtocol
    {
        /// <summary>
        /// EMIT protocol XOR mask
        /// </summary>
        public const byte XOR_MASK = 0xDF;

        /// <summary>
        /// EMIT card data length
        /// </summary>
        public const int WHOLE_DATA_LENGTH = 217;

        /// <summary>
        /// EMIT card number data length
        /// </summary>
        public const int CARD_NUMBER_DATA_LENGTH = 10;

        /// <summary>
        /// First byte of card number
        /// </summary>
        public const int BYTE_CARD_NO_1 = 2;

        /// <summary>
        /// Second byte of card number
        /// </summary>
        public const int BYTE_CARD_NO_2 = 3;

        /// <summary>
        /// Third byte of card number
        /// </summary>
        public const int BYTE_CARD_NO_3 = 4;

        /// <summary>
        /// Week number of programming
        /// </summary>
        public const int BYTE_PRD_WK = 6;

        /// <summary>
        /// Year of programming
        /// </summary>
        public const int BYTE_PRD_YEAR = 7;

        /// <summary>
        /// First control code
        /// </summary>
        public const int BYTE_FIRST_CONTROL_CODE = 0xA;

        /// <summary>
        /// Last used byte in EMIT card data
        /// </summary>
        public const int BYTE_LAST_TIME = 0x9F;


        /// <summary>
        /// Maximum EMIT card number according to maunfacturer's documentation
        /// </summary>
        public const int MAX_EMIT_CARD_NO = 999999;

        /// <summary>
        /// Minumum EMIT card number according to maunfacturer's documentation
        /// </summary>
        public const int MIN_EMIT_CARD_NO = 201;


    }
}
