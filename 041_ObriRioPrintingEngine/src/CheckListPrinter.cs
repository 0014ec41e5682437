/*
 * Builds a fixed checklist printout from localized text resources. It prints a title, then
 * sections for before the competition, at the start, after the competition and a set of
 * instructions. Every text comes from handler.GetString with a fixed key, so the wording can
 * change through the resources while the order and layout stay set here. All lines use the
 * handler's current print media, and the printout closes with an EndPrintObject.
 */
namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Prints a checklist for managing different events during competition and after.
    /// </summary>
    class CheckListPrinter
    {

        /// <summary>
        /// Creates a checklist printout.
        /// </summary>
        /// <param name="handler"></param>
        public static void PrintCheckList(IPrintHandler handler)
        {
            // The media is read once and passed to every header object, so all lines target the
            // same output.
            PrintMedias media = handler.PrintMedia;
            // The title uses the overload without positions and is followed by two blank lines.
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("PRINT_TITLE_CHECKLIST.Text"),
                false, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new EmptyPrintObject());
            // Section headers are bold and start at position 0. Items start at 2 and instruction
            // steps at 3, and every line ends at 100.
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("CHECKLIST_PRINT_HEADER_BEFORE_COMPETITION.Text"), false, 0, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            // The before-competition section has eight items, each followed by a blank line.
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_BEFORE_COMPETITION.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_BEFORE_COMPETITION.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_BEFORE_COMPETITION.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_BEFORE_COMPETITION.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM5_BEFORE_COMPETITION.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM6_BEFORE_COMPETITION.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM7_BEFORE_COMPETITION.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM8_BEFORE_COMPETITION.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("CHECKLIST_PRINT_HEADER_COMPETITION_STARTING.Text"), false, 0, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            // The starting section has five items. Two blank lines after the fifth item separate
            // it from the after-competition header.
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_COMPETITION_STARTING.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_COMPETITION_STARTING.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_COMPETITION_STARTING.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_COMPETITION_STARTING.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM5_COMPETITION_STARTING.Text"), false, 2, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("CHECKLIST_PRINT_HEADER_AFTER_COMPETITION.Text"), false, 0, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            // The after-competition section has a single item.
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_AFTER_COMPETITION.Text"), false, 2, 100, media));
             handler.AddPrintObject(new EmptyPrintObject());
            // The instructions header uses the four-argument overload with true as its last value,
            // the only header here that does.
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("CHECKLIST_PRINT_HEADER_INSTRUCTIONS.Text"), false, media, true));
            handler.AddPrintObject(new EmptyPrintObject());
            // Instruction items are followed directly by their steps with no blank lines, so each
            // item prints as one block; a blank line comes only after the block.
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_INSTRUCTIONS.Text"), false, 2, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_STEP1_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_STEP2_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_STEP3_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM1_STEP4_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_INSTRUCTIONS.Text"), false, 2, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_STEP1_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_STEP2_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_STEP3_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM2_STEP4_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_INSTRUCTIONS.Text"), false, 2, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_STEP1_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_STEP2_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_STEP3_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_STEP4_INSTRUCTIONS.Text"), false, 3, 100, media));
            // Item 3 has a note after its fourth step.
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM3_STEP4_NOTE.Text"), false, 3, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_INSTRUCTIONS.Text"), false, 2, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP1_INSTRUCTIONS.Text"), false, 3, 100, media));
            // Item 4 has a note after its first step and seven steps in all.
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP1_NOTE.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP2_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP3_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP4_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP5_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP6_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CHECKLIST_PRINT_ITEM4_STEP7_INSTRUCTIONS.Text"), false, 3, 100, media));
            handler.AddPrintObject(new EmptyPrintObject());

            // The closing EndPrintObject ends the checklist after the last instruction block.
            handler.AddPrintObject(new EndPrintObject(false, media));
        }
    }
}
