using System;
using System.Collections.Generic;

using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager
{
    /// <summary>
    /// Contains some values which defines the person's information, such as category, school and team information.
    /// 包含定義人員資訊的一些值，例如類別、學校和隊伍資訊。
    /// </summary>
    public class PersonContent
    {
        public PersonContent() { }

        /// <summary>
        /// The person corresponding to the other info in this class
        /// 與本類別中的其他資訊對應的人
        /// </summary>
        public Person Person { get; set; }

        /// <summary>
        /// The category that the person corresponding to the other info in this class
        /// 與此類別中的其他資訊對應的人的類別
        /// </summary>
        public Category Category { get; set; }

        /// <summary>
        /// The subCategory corresponding to the other info in this class
        /// 與本類別中的其他資訊對應的子類別
        /// </summary>
        public SubCategory SubCategory { get; set; }

        /// <summary>
        /// The category name corresponding to the Category info, and CategoryName was used when Category is null.
        /// 類別名稱對應到類別信息，當類別為空時使用類別名稱。
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// The course that the person corresponding to the other info in this class should race.
        /// 本類別中與其他資訊對應的人員應參加的課程。
        /// </summary>
        public Course Course { get; set; }

        /// <summary>
        /// The comptetition type of the person correponding to the other info in this class.
        /// 與該類別其他資訊對應的人員的比賽類型。
        /// </summary>
        public int CompetitionType { get; set; }

        /// <summary>
        /// The comptetition sub type of the person correponding to the other info in this class.
        /// 與該類別的其他資訊相關的人員的比賽子類型。
        /// </summary>
        public int CompetitionSubType { get; set; }

        /// <summary>
        /// The person team values corresponding to the person and other info in this class.
        /// 人團隊價值觀對應於本類別中的人和其他信息。
        /// </summary>
        public PersonTeamData PersonTeamData { get; set; }

        /// <summary>
        /// The team that the person is registered to and other info in this class.
        /// 該人所屬的團隊以及本類別中的其他資訊。
        /// </summary>
        public Team PersonsTeam { get; set; }

        /// <summary>
        /// Next leg person for the team (not always the same as The runner is running to) 
        /// 團隊的下一個腿部人員（並不總是等同於跑步者）
        /// </summary>
        public Person NextLegPerson { get; set; }

        /// <summary>
        /// Real Leg person is the leg person that is tracked by the system (not always correct - should not used current version)
        /// 真腿
        /// </summary>
        public Person RealLegPerson { get; set; }

        /// <summary>
        /// It is used to describe an error that occurs when the specified person is loaded.
        /// 它用於描述加載指定人時發生的錯誤。
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Starttime that the competition has for calculating result time that wont have races starting after midnight with the wrong times.
        /// 比賽開始時間計算結果時間，不會有比賽從午夜開始，時間錯誤。
        /// </summary>
        public TimeSpan CompetitionStarttime { get; set; }

        /// <summary>
        /// Keeps controlpoints for the competition defined
        /// 保持已定義的比賽的控制點
        /// </summary>
        public Controlpoint[] Controlpoints { get; set; }

        /// <summary>
        /// Sequenced list of club names that has competitors or being backup competitors
        /// 具有競賽者或備份競賽者的俱樂部名稱的序列清單
        /// </summary>
        public Dictionary<string, string> Clubs { get; set; }
    }
}
