using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

/*
 * This file contains both the implementation and event handling part of the person search form.
 * The declarations are found in the PersonSearchForm.Designer.cs file.
 * 
 */


namespace ObriRio.DrameTra
{
    /// <summary>
    /// Represent a searchForm to search for a person
    /// </summary>
    public partial class PersonSearchForm : Form
    {
        LocalCompetitionData localDb;
        Person selectedPerson = null;

        /// <summary>
        /// localDb may be null; every search then returns null and the list shows notFoundText.
        /// notFoundText is what appears when a search finds nothing.
        /// </summary>
        public PersonSearchForm(LocalCompetitionData localDb, string notFoundText)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            this.localDb = localDb;
            this.notFoundText = notFoundText;

            // Set cancel as the dialogResult in case the dialog is closed without a selection
            DialogResult = DialogResult.Cancel;
        }

        void ButtonSearchClick(object sender, EventArgs e)
        {
            DoSearch();
        }

        private void DoSearch()
        {
            // Relay competition
            if (localDb.competitionType == 3)
            {
                DoRelaySearch();
                return;
            }

            try
            {
                listBoxPersons.Items.Clear();

                // If comp no has been entered, search for person with that compNo
                if (textBoxCompNo.Text.Length > 0)
                {
                    // Digits that overflow an int make Convert.ToInt32 throw. The catch below then
                    // leaves the list cleared without the not-found text.
                    Person p = DoCompNoSearch(Convert.ToInt32(textBoxCompNo.Text));

                    // If the person wasn't found, search for all persons that begins with this name
                    if (p == null)
                    {
                        // A competition number with no match falls back to the name field. If that
                        // is blank too, the not-found text is shown.
                        Person[] persons = DoNameSearch(textBoxName.Text);

                        if (persons != null)
                        {
                            listBoxPersons.Items.AddRange(persons);
                        }
                    }
                    else
                    {
                        listBoxPersons.Items.Add(p);
                    }
                }
                // Otherwise, if the name has been entered, search for person that begin with the name
                else if (textBoxName.Text.Length > 0)
                {
                    Person[] persons = DoNameSearch(textBoxName.Text);

                    if (persons != null)
                    {
                        listBoxPersons.Items.AddRange(persons);
                    }
                }

                // Focus moves to the list, so a following Enter goes to listBoxPersons_KeyDown and
                // chooses the first hit.
                if (listBoxPersons.Items.Count > 0)
                {
                    listBoxPersons.SelectedIndex = 0;
                    listBoxPersons.Focus();
                }
                else
                {
                    // This is a plain string, not a person. DoChoose ignores it because of its
                    // type check.
                    listBoxPersons.Items.Add(notFoundText);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(135, ex);
            }
        }

        private void DoRelaySearch()
        {
            try
            {
                listBoxPersons.Items.Clear();

                // If comp no has been entered, search for person with that compNo
                if (textBoxCompNo.Text.Length > 0)
                {
                    // All resolved legs of the team are listed, not one person.
                    RelayPersonWrapper[] ps = DoRelayCompNoSearch(Convert.ToInt32(textBoxCompNo.Text));

                    // If the person wasn't found, search for all persons that begins with this name
                    if (ps == null)
                    {
                        RelayPersonWrapper[] people = DoRelayNameSearch(textBoxName.Text);

                        if (people != null)
                        {
                            listBoxPersons.Items.AddRange(people);
                        }
                    }
                    else
                    {
                        listBoxPersons.Items.AddRange(ps);
                    }
                }
                // Otherwise, if the name has been entered, search for person that begin with the name
                else if (textBoxName.Text.Length > 0)
                {
                    RelayPersonWrapper[] ps = DoRelayNameSearch(textBoxName.Text);

                    if (ps != null)
                    {
                        listBoxPersons.Items.AddRange(ps);
                    }
                }

                if (listBoxPersons.Items.Count > 0)
                {
                    listBoxPersons.SelectedIndex = 0;
                    listBoxPersons.Focus();
                }
                else
                {
                    listBoxPersons.Items.Add(notFoundText);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(135, ex);
            }
        }

        void ButtonChooseClick(object sender, EventArgs e)
        {
            DoChoose();
        }

        void DoChoose()
        {
            // If no item is selected, return
            if (listBoxPersons.SelectedIndex < 0)
            {
                return;
            }

            // The ListBox can contain both persons and relay person wrappers. Consequently a check if performed
            // to determine the type.
            if (listBoxPersons.SelectedItem.GetType() == typeof(Person))
            {
                selectedPerson = (Person)listBoxPersons.SelectedItem;

                //set ok as dialog result to say that a selection actually was made
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (listBoxPersons.SelectedItem.GetType() == typeof(RelayPersonWrapper))
            {
                selectedPerson = ((RelayPersonWrapper)listBoxPersons.SelectedItem).Person;
                DialogResult = DialogResult.OK;
                Close();                
            }
        }

        void ButtonCancelClick(object sender, EventArgs e)
        {
            DoCancel();
        }

        void DoCancel()
        {
            //set the dialogresult to cancel as since no selection will
            //actuallmy be made
            DialogResult = DialogResult.Cancel;
            Close();
        }

        Person DoCompNoSearch(int compNo)
        {
            try
            {
                if (localDb == null)
                {
                    return null;
                }

                List<Person> persons = localDb.GetAllPersons();

                // With duplicate competition numbers, only the first person in GetAllPersons order
                // is returned.
                foreach (Person p in persons)
                {
                    if (p.CompNo == compNo)
                    {
                        // Set the returned person to format string in a manner suitable for the cardreader
                        p.toStringForCardReader = true;

                        return p;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(135, ex);
            }

            return null;
        }

        RelayPersonWrapper[] DoRelayCompNoSearch(int compNo)
        {
            try
            {
                if (localDb == null)
                {
                    return null;
                }

                List<RelayPersonWrapper> foundPeople = new List<RelayPersonWrapper>();
                Team team = null;

                // Find the team with the matching competition number
                foreach (Team t in localDb.teams.Values)
                {
                    if (t.CompNo == compNo)
                    {
                        team = t;
                        break;
                    }
                }

                int legNo;

                // If a team was found for the given competition number, 
                if (team != null)
                {
                    // Find the relation between team and the legs                    
                    foreach (PersonTeamData p in localDb.personTeamData.Values)
                    {
                        // If a relation with the correct team database id is found, find each relation
                        if (p.TeamId == team.Id)
                        {
                            // Leg numbers are positions in LegPersonIds counted from 1. The
                            // counter still advances when a person id does not resolve, so a team
                            // whose second leg is missing lists legs 1 and 3, not 1 and 2.
                            legNo = 1;

                            // Find the person of each leg by database id and add a wrapper for each found person to the list
                            foreach(int personId in p.LegPersonIds)
                            {
                                Person person = localDb.GetPersonById(personId);

                                if (person != null)
                                {
                                    foundPeople.Add(new RelayPersonWrapper(person, team.CompNo, legNo));
                                }

                                legNo++;
                            }

                            // The relation between the team was found, so no need to search further
                            break;
                        }
                    }
                }

                // A missing team and a team with no resolvable leg persons both give null, which
                // makes DoRelaySearch fall back to the name search.
                if (foundPeople.Count > 0)
                {
                    return foundPeople.ToArray();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(135, ex);
            }

            return null;
        }

        Person[] DoNameSearch(string name)
        {
            try
            {
                // A blank or whitespace-only name gives null. The prefix test below uses the
                // untrimmed text, so "an " matches only names starting with "an " followed by more
                // characters.
                if (localDb == null || name.Trim().Length < 1)
                {
                    return null;
                }

                List<Person> persons = localDb.GetAllPersons();
                List<Person> foundPersons = new List<Person>();

                foreach (Person p in persons)
                {
                    // Case is ignored by lower-casing both sides with the current culture. Names
                    // that are null are skipped.
                    if (p.Name != null && p.Name.ToLower().StartsWith(name.ToLower()))
                    {
                        // Set the returned persons to a format string in a manner suitable for the cardreader
                        p.toStringForCardReader = true;
                        
                        foundPersons.Add(p);           
                    }
                }

                if (foundPersons.Count < 1)
                {
                    return null;
                }

                return foundPersons.ToArray();
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(135, ex);
                // Any failure gives null, so the caller shows the not-found text.
                return null;
            }
        }

        RelayPersonWrapper[] DoRelayNameSearch(string name)
        {
            try
            {
                if (localDb == null || name.Trim().Length < 1)
                {
                    return null;
                }

                List<Person> persons = localDb.GetAllPersons();
                List<Person> foundPersons = new List<Person>();
                List<RelayPersonWrapper> foundPeople = new List<RelayPersonWrapper>();

                // Find the persons that match the search criteria. Only save the match if it is the beginning of the name
                foreach (Person p in persons)
                {
                    if (p.Name != null && p.Name.ToLower().StartsWith(name.ToLower()))
                    {
                        // Set the returned persons to a format string in a manner suitable for the cardreader
                        p.toStringForCardReader = true;

                        foundPersons.Add(p);
                    }
                }

                // If persons were found
                if (foundPersons.Count > 0)
                {
                    // For each matching person, find the relation between them and their team
                    foreach (Person person in foundPersons)
                    {
                        if (localDb.personTeamData.ContainsKey(person.Id))
                        {
                            PersonTeamData teamData = localDb.personTeamData[person.Id];

                            // Check if the person is attached to a registered team
                            if (localDb.teams.ContainsKey(teamData.TeamId))
                            {
                                // The leg here comes from the stored LegNo, not from a position. A
                                // person with no team data, or whose team is not in teams, is
                                // dropped. Listed text reads "12-3 Name (Club)" for team 12, leg
                                // 3, or "3 Name (Club)" when the team number is not positive.
                                foundPeople.Add(new RelayPersonWrapper(person, localDb.teams[teamData.TeamId].CompNo, teamData.LegNo));
                            }
                        }
                    }
                }

                if (foundPeople.Count > 0)
                {
                    return foundPeople.ToArray();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(135, ex);
                // Any failure gives null, as with an empty result.
                return null;
            }

            return null;
        }

        // The guts of this file is places below here on known consistent places to simplify the merge process.
        void TextBoxCompNoKeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys rejected by the utility never reach the text, so the box normally holds digits
            // only.
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        void TextBoxCompNoKeyUp(object sender, KeyEventArgs e)
        {

        }

        void textBoxCompNo_KeyDown(object sender, KeyEventArgs e)
        {
            // Handled is set so the Return key is not processed further once the search has run.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                DoSearch();
            }

        }

        void TextBoxNameKeyUp(object sender, KeyEventArgs e)
        {

        }

        void textBoxName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                DoSearch();
            }
        }

        void ListBoxPersonsKeyUp(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// KeyPreview is on for this form, so Escape cancels from any control, not only when the
        /// form itself has focus.
        /// </summary>
        void PersonSearchFormKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                DoCancel();
            }
        }

        /// <summary>
        /// BaseColor and TextColor must be set before the form is shown; later changes are not
        /// applied. The buttons always get the system control colour and black text, whatever
        /// colours were configured.
        /// </summary>
        void PersonSearchFormShown(object sender, EventArgs e)
        {
            // Mono does not load these styleelements from resource file, so this needs to be done here
            this.BackColor = backColor;
            this.ForeColor = textColor;
            listBoxPersons.BackColor = backColor;
            listBoxPersons.ForeColor = textColor;
            textBoxName.BackColor = backColor;
            textBoxName.ForeColor = textColor;
            textBoxCompNo.BackColor = backColor;
            textBoxCompNo.ForeColor = textColor;
            buttonCancel.BackColor = SystemColors.Control;
            buttonCancel.ForeColor = Color.Black;
            buttonChoose.BackColor = SystemColors.Control;
            buttonChoose.ForeColor = Color.Black;
            buttonSearch.BackColor = SystemColors.Control;
            buttonSearch.ForeColor = Color.Black;
        }

        void TextBoxCompNoEnter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(labelCompNo);
        }

        void TextBoxCompNoLeave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(labelCompNo);
        }

        void TextBoxNameEnter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(labelName);
        }

        void TextBoxNameLeave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(labelName);
        }

        /// <summary>
        /// Return chooses the selected item. On the not-found text it does nothing.
        /// </summary>
        void listBoxPersons_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                DoChoose();
            }
        }

        /// <summary>
        /// This default is overwritten in the constructor.
        /// </summary>
        string notFoundText = "";
    }
}
