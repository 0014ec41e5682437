/*
 * Queues check-card printouts on a print handler: for each course, a header, the categories
 * running it, a card-code block and a table of control and punch codes. The public methods pick
 * categories or courses, either the current day's from handler.Db or given ones, and all end in
 * DoCoursePrint, which translates each punch code through handler.CardCodeMap. PrintEmitSpikes
 * sets handler.Db and builds that map before printing. The other methods use whatever database and
 * map the handler already holds.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Drawing.Printing;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;

namespace ObriRio.PrintingEngine
{
  class EmitPrinter
  {
    #region Public static methods
    /// <summary>
    /// A null array falls back to the current day's categories. Each card gets an empty, non-null
    /// results array, so DoCoursePrint lists every mapped card code as missing.
    /// </summary>
    public static void PrintCheckCardsOfCategories(Category[] cats,
      IPrintHandler handler)
    {
      if (cats == null)
      {
        cats = handler.Db.GetCategoriesOfCurrentDay();
        if (cats == null) return;
      }

      foreach (Category cat in cats)
      {
        PrintCheckCard(cat, handler, new Results[0]);
      }
    }

    public static void PrintCheckCard(Course course,
      IPrintHandler handler, Results[] results)
    {
      if (course == null) return;

      PrintMedias media = handler.PrintMedia;

      handler.AddPrintObject(new BoldHeaderPrintObject(
        handler.GetString("COURSE.Text") + course.Name,
        false, media, true));

      // A category with more than one subcategory contributes only the subcategories whose course
      // list holds this course, named "category-subcategory". Any other category is listed by name
      // alone.
      Category[] cats = handler.Db.GetCategoriesOfCourse(course.Id);
      if (cats != null)
      {
        List<string> catList = new List<string>();
        foreach (Category cat in cats)
        {
          if (cat.SubCategories.Count > 1)
          {
            foreach (SubCategory subcat in cat.SubCategories.Values)
            {
              if (subcat.CourseIdList.Contains(course.Id))
              {
                catList.Add(cat.Name + "-" + subcat.Name);
              }
            }
          }
          else
          {
            catList.Add(cat.Name);
          }
        }
        if (catList.Count > 0)
        {
          // Names are printed ten per row, joined by " , ". The break leaves counter at the first
          // unprinted name, so 23 names give rows of 10, 10 and 3.
          bool first = true;
          int counter = 0;
          do
          {
            int partCounter = 0;
            string partResult = "";
            for (; counter < catList.Count; counter++)
            {
              if (partCounter == 10) break;

              if (partCounter > 0) partResult += " , ";
              partResult += catList[counter];
              partCounter++;
            }
            if (first)
            {
              first = false;
              handler.AddPrintObject(new DataPairPrintObject("",
                partResult, 3, 15, 1, media));
            }
            else
            {
              handler.AddPrintObject(new DataPairPrintObject("",
                partResult, 3, 15, 1, media));
            }
          } while (counter < catList.Count);
        }
      }

      DoCoursePrint(course, handler, results);
    }

    public static void PrintCheckCard(Category cat,
      IPrintHandler handler, Results[] results)
    {
      if (cat == null) return;

      PrintMedias media = handler.PrintMedia;

      // Each course of each subcategory gets its own header and card. An empty subcategory name
      // leaves the category name alone in the header.
      for (int j = 0; j < cat.SubCategories.Count; j++)
      {
        SubCategory subcat = cat.SubCategories.Values[j];
        Course[] subCourseList = handler.Db.GetCoursesOfSubcategory(subcat.Id);
        if (subCourseList != null)
        {
          string header = cat.Name;
          if (subcat.Name != "")
          {
            header = header + "-" + subcat.Name;
          }
          for (int i = 0; i < subCourseList.Length; i++)
          {
            Course course = subCourseList[i];
            handler.AddPrintObject(new HeaderPrintObject(
              handler.GetString("CATEGORY2.Text") + header +
              "   " + handler.GetString("COURSE.Text") + course.Name,
              false, media, true));

            DoCoursePrint(course, handler, results);
          }
        }
      }
    }

    public static void PrintCheckCardsOfCourses(IPrintHandler handler)
    {
      Course[] courses = handler.Db.GetCoursesOfCurrentDay();

      if (courses == null) return;

      foreach (Course course in courses)
      {
        PrintCheckCard(course, handler, new Results[0]);
      }
    }
    public static void PrintEmitSpikes(CategoryPrints[] cats,
      Dictionary<int, Category> localDb,
      CompetitionDatabase compDb,
      IPrintHandler handler, bool mirrorImageCardCodeMap)
    {
      // Db and the card-code map are set first because PrintCheckCard and DoCoursePrint read both.
      handler.Db = compDb;
      handler.InitializeCardCodeMap(mirrorImageCardCodeMap);

      if (cats != null && cats.Length > 0)
      {
        foreach (CategoryPrints catInfo in cats)
        {
          // localDb is used whenever it is non-null, even if it lacks the id; compDb is consulted
          // only when localDb is null. Categories not found are skipped.
          Category cat = null;
          if (localDb != null)
          {
            localDb.TryGetValue(catInfo.CategoryId, out cat);
          }
          else if (compDb != null)
          {
            cat = compDb.GetCategoryByPrimayKey(catInfo.CategoryId);
          }
          if (cat != null)
          {
            PrintCheckCard(cat, handler, new Results[0]);
          }
        }
      }
    }
    #endregion Public static methods

    #region Private methods
    /// <summary>
    /// Punch codes with no entry in CardCodeMap are skipped. Null results skip the missing check,
    /// while an empty array marks every mapped code as missing.
    /// </summary>
    private static void DoCoursePrint(Course course,
      IPrintHandler handler, Results[] results)
    {
      handler.AddPrintObject(new EmptyPrintObject());

      List<int> cardCodes = new List<int>();
      List<int> missingCardCodes = new List<int>();
      Dictionary<int, int> ctrlOrder = new Dictionary<int, int>();
      SortedList<int, Controlpoint> controlpoints = course.ControlPoints;
      for (int i = 0; i < controlpoints.Count; i++)
      {
        Controlpoint ctrl = controlpoints.Values[i];

        for (int j = 0; j < ctrl.Punchcodes.Count; j++)
        {
          int punchCode = (int)ctrl.Punchcodes[j];
          if (handler.CardCodeMap.ContainsKey(punchCode))
          {
            int cardCode = (int)handler.CardCodeMap[punchCode];
            if (results != null)
            {
              bool found = false;
              foreach (Results res in results)
              {
                if (res.PunchCode == punchCode)
                {
                  found = true;
                  break;
                }
              }
              if (!found)
              {
                missingCardCodes.Add(cardCode);
              }
            }
            // cardCodes keeps each card code once, in first-seen order, and ctrlOrder gives it the
            // 1-based position of the first control that uses it. missingCardCodes is filled
            // before this check and can hold a code more than once.
            if (!cardCodes.Contains(cardCode))
            {
              cardCodes.Add(cardCode);
              try
              {
                if (!ctrlOrder.ContainsKey(cardCode))
                {
                  ctrlOrder.Add(cardCode, controlpoints.IndexOfValue(ctrl) + 1);
                }
              }
              catch {}
            }
          }
        }
      }
      if (cardCodes.Count > 0)
      {
        handler.AddPrintObject(new CheckCardPrintObject(cardCodes, missingCardCodes));
      }

      if (ctrlOrder.Count > 0)
      {
        handler.AddPrintObject(new CheckCardNumbersPrintObject(ctrlOrder));
      }

      // The code table header is added only before the first control, so a course without controls
      // adds neither header nor rows.
      for (int i = 0; i < controlpoints.Count; i++)
      {
        if (i == 0)
        {
          handler.AddPrintObject(new CodesPrinter(null, 0,
            handler.GetString("CONTROLCODE.Text"),
            handler.GetString("PUNCHCODE.Text")));
        }

        Controlpoint ctrl = controlpoints.Values[i];

        handler.AddPrintObject(new CodesPrinter(ctrl, i + 1));
      }
    }
    #endregion Private methods
  }
}
