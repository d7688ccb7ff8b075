/*
 * Persists statistic entries as a serialized List<Statistic> in Statistics.xml under the app data
 * folder. Read loads the whole list and filters it by age, and SetCompleted and SetUploaded each
 * reread it, append one new entry and rewrite the entire file through Write. Because the filtered
 * list is what gets written back, entries older than the retention limit are dropped from the file
 * the next time a statistic is recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using SymeMex.Models;
using SolvaTix;
using System.Linq;

namespace SymeMex
{
    [XmlRoot("Statistics")]
    [XmlInclude(typeof(Statistic))]
    public static class StatsFile
    {
        /// <summary>
        /// The path is built once, when the class is first used, from the data folder at that
        /// moment.
        /// </summary>
        static string _path = Path.Combine(SolvaTix.AppData.DataFolder, "Statistics.xml");
        static List<Statistic> _data = new List<Statistic>();

        public static List<Statistic> Read()
        {
            List<Statistic> statslist;

            // OpenOrCreate makes an empty file when none exists; deserializing that empty content
            // throws, and the catch turns it into an empty list.
            using (FileStream readFileStream = new FileStream(_path, FileMode.OpenOrCreate))
            {
                XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Statistic>));
                using (StreamReader sr = new StreamReader(readFileStream))
                {

                    try
                    {
                        // A corrupt or empty file is not rewritten here; it is replaced only when
                        // a Set method next writes.
                        statslist = (List<Statistic>)serializer.Deserialize(sr);
                    }
                    catch (Exception ex)
                    {
                        Logging.Instance.LogMessage("Exception reading Statistics file: " + ex.Message);

                        statslist = new List<Statistic>();
                    }
                    sr.Close();
                }
                readFileStream.Close();
            }
            statslist = ApplyStatsLimit(statslist);
            return statslist;
        }

        /// <summary>
        /// Keeps entries dated strictly after midnight of today minus StatisticsDays, and only when
        /// deletion is enabled and the day count is positive. With 7 days the cutoff is midnight
        /// seven days ago, so an entry stamped exactly at that midnight is removed.
        /// </summary>
        static List<Statistic> ApplyStatsLimit(List<Statistic> stats)
        {
            //first, is the limit set?
            if (Settings.Instance.StatsDoDelete && Settings.Instance.StatisticsDays > 0)
            {
                //get the cutoff date
                DateTime cutoffDate = DateTime.Today.AddDays(0 - Settings.Instance.StatisticsDays);                

                //retain only the statistics entries which are not older than the cutt-off
                stats = stats.Where(s => s.Date > cutoffDate).ToList();
            }
            return stats;
        }

        public static bool SetCompleted(Guid responseid, string surveyname, string user)
        {
            bool success = false;

            // Reading first makes the new entry join the existing ones. This call sits outside the
            // try, so an exception while opening the file reaches the caller instead of returning
            // false.
            _data = Read();

            try
            {                
                Statistic completed = new Statistic()
                {
                    SurveyName = surveyname,
                    User = user,
                    Date = DateTime.Now,
                    Count = 1,
                    Type = StatType.Completed
                };
                StatsFile._data.Add(completed);               
                // Success is set after the write, so a failed write, caught below, returns false.
                Write(_data);
                success = true;
            }
            catch (Exception ex)
            {
                Logging.Instance.LogMessage("Exception creating completed statistic for survey " + surveyname + " of user " + user + ": " + ex.ToString());
            }
            return success;
        }

        public static bool SetUploaded(Guid responseid, string surveyname, string user, int count)
        {
            bool success = false;

            // Follows the same read, append and rewrite steps as SetCompleted, using the caller's
            // count instead of 1.
            _data = Read();

            try
            {
                Statistic uploaded = new Statistic()
                {
                    SurveyName = surveyname,
                    User = user,
                    Date = DateTime.Now,
                    Count = count,
                    Type = StatType.Uploaded
                };
                StatsFile._data.Add(uploaded);

                Write(_data);
                success = true;
            }
            catch (Exception ex)
            {
                Logging.Instance.LogMessage("Exception creating uploaded statistic for survey " + surveyname + " of user " + user + ", count = " + count.ToString() + ": " + ex.ToString());
            }
            return success;
        }

        public static void Write(List<Statistic> stats)
        {
            // FileMode.Create truncates an existing file, so the given list replaces all previous
            // content.
            using (FileStream writerFileStream = File.Open(StatsFile._path, FileMode.Create))
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Statistic>));
                serializer.Serialize(writerFileStream, stats);
                writerFileStream.Flush();
                writerFileStream.Close();
            }
        }
    }
}
