/*
 * Builds a fixed, localized checklist by appending print objects to an IPrintHandler in the order
 * they should come out. The single static method reads the handler's PrintMedia once and passes it
 * into every header object, looks up every text by resource key through handler.GetString, and
 * separates entries with EmptyPrintObject instances. After the title come four sections: before
 * the competition, competition starting, after the competition, and instructions. The instructions
 * section is made of items, each followed by its step lines. An EndPrintObject is appended as the
 * last object.
 */
namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Summary description for CheckListPrinter.
    /// </summary>
    internal class CheckListPrinter
    {
        #region Constructors

        #endregion

        #region Methods

        /// <summary>
        /// Keeps no state of its own and reads everything it needs from the handler, so the only
        /// effect of a call is the objects appended to that handler, in exactly the order of the
        /// calls below.
        /// </summary>
        public static void PrintCheckList(IPrintHandler handler)
        {
            // Read once, so every header and the closing object of one checklist carry the same
            // media value.
            PrintMedias passPrintMedia = handler.PrintMedia;

            // title
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("PRINT_TITLE_CHECKLIST.Text"), false, passPrintMedia));
            // The title uses the short BoldHeaderPrintObject overload (text, false, media), while
            // the section headers below pass 0 and 100 before the media.
            handler.AddPrintObject(new EmptyPrintObject());

            // before competition
            handler.AddPrintObject(new EmptyPrintObject());
            // Section headers pass 0 and 100, items pass 2 and instruction steps pass 3 in that
            // same argument position; a new entry should copy the values of its siblings so it
            // lines up with them.
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("CHECKLIST_PRINT_HEADER_BEFORE_COMPETITION.Text"),
                false, 0, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            // Item text comes only from GetString with keys of the form
            // CHECKLIST_PRINT_ITEMn_SECTION.Text, so adding an item here also needs the matching
            // resource string.
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_BEFORE_COMPETITION.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_BEFORE_COMPETITION.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_BEFORE_COMPETITION.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_BEFORE_COMPETITION.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM5_BEFORE_COMPETITION.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM6_BEFORE_COMPETITION.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM7_BEFORE_COMPETITION.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM8_BEFORE_COMPETITION.Text"),
                false, 2, 100, passPrintMedia));
            // This trailing EmptyPrintObject is the only gap before the competition-starting
            // header; unlike the before and after headers, that header has no extra empty object
            // of its own.
            handler.AddPrintObject(new EmptyPrintObject());

            // competition starting
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("CHECKLIST_PRINT_HEADER_COMPETITION_STARTING.Text"),
                false, 0, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_COMPETITION_STARTING.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_COMPETITION_STARTING.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_COMPETITION_STARTING.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_COMPETITION_STARTING.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM5_COMPETITION_STARTING.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            // after competition
            handler.AddPrintObject(new EmptyPrintObject());

            // The after-competition header is preceded by two empty objects: the one closing the
            // last starting item and the extra one added just above.
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("CHECKLIST_PRINT_HEADER_AFTER_COMPETITION.Text"),
                false, 0, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_AFTER_COMPETITION.Text"),
                false, 2, 100, passPrintMedia));
            // The instructions header that follows uses the four-argument BoldHeaderPrintObject
            // overload ending in true, the same argument shape CoursobriRioPrinter gives
            // HeaderPrintObject when a new page is required, and no extra empty object is added
            // before it.
            handler.AddPrintObject(new EmptyPrintObject());

            // instructions
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("CHECKLIST_PRINT_HEADER_INSTRUCTIONS.Text"),
                false, passPrintMedia, true));
            handler.AddPrintObject(new EmptyPrintObject());

            // Each instruction item is followed directly by its steps with no empty object in
            // between; the separating EmptyPrintObject comes only after the last step of the item.
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_INSTRUCTIONS.Text"),
                false, 2, 100, passPrintMedia));

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_STEP1_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_STEP2_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_STEP3_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_STEP4_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_INSTRUCTIONS.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_STEP1_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_STEP2_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_STEP3_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_STEP4_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_INSTRUCTIONS.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_STEP1_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_STEP2_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_STEP3_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_STEP4_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            // Notes use the same step-level values as steps and are placed right after the step
            // they belong to: here after step 4 of item 3, and for item 4 after step 1.
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_STEP4_NOTE.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            // Item 4 has seven steps plus a note, while items 1 to 3 have four steps each.
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_INSTRUCTIONS.Text"),
                false, 2, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP1_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP1_NOTE.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP2_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP3_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP4_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP5_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP6_INSTRUCTIONS.Text"),
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP7_INSTRUCTIONS.Text"), 
                false, 3, 100, passPrintMedia));
            handler.AddPrintObject(new EmptyPrintObject());

            // Appended last with (false, media), the same closing form the course result printer
            // uses after each block.
            handler.AddPrintObject(new EndPrintObject(false, passPrintMedia));
        }

        #endregion
    }
}
