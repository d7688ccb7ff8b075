/*
 * Records one dated statistic entry for a survey and user, with its type and count, and gives the
 * date as short general date-and-time text.
 */
using System;

namespace SymeMex
{
    public class Statistic
    {
        public DateTime Date { get; set; }
        public string SurveyName { get; set; }
        public string User { get; set; }
        public StatType Type { get; set; }
        public int Count { get; set; }

        public string DateString
        {
            get
            {
                return this.Date.ToString("g");
            }
        }
    }
}
