/*
 * Checks that a text value is an integer within optional bounds, and shows an error box unless
 * bShowMessageBox is false. The value is parsed first, and each bound is parsed only when its
 * string is not blank. An unparsable value fails, while an unparsable bound accepts the value and
 * logs the problem. Which bound check applies depends on which bounds are given, and with neither
 * given any integer passes.
 */
using System;
using SymeMex.Localisation;
using SymeMex.UI;
using SolvaTix;

namespace SymeMex.Models
{
    public static class Validator
    {
        public static bool ValidateNumber(string fieldlabel, string value, string minValueString, string maxValueString, bool bShowMessageBox = true)
        {
            int valueInt = 0;
            bool valueParsed = Int32.TryParse(value, out valueInt); // need to parse value

            // Parse minimum value
            bool minValueParsed = true;
            // The default 1 is used only when minValueString is blank, and in that case no minimum
            // check runs.
            int minValue = 1;
            if (!string.IsNullOrWhiteSpace(minValueString))
            {
                minValueParsed = Int32.TryParse(minValueString, out minValue);
            }

            // Parse maximum value
            bool maxValueParsed = true;
            int maxValue = 1;
            if (!string.IsNullOrWhiteSpace(maxValueString))
            {
                maxValueParsed = Int32.TryParse(maxValueString, out maxValue);
            }

            if (String.IsNullOrEmpty(fieldlabel))
            {
                // An empty label becomes a generic prefix for messages. Otherwise colons are
                // stripped, so "Age:" becomes "Age".
                fieldlabel = "Field ";
            }
            else
            {
                fieldlabel = fieldlabel.Replace(":", "");
            }

            if (!valueParsed)
            {
                if (bShowMessageBox)
                {
                    MessageBox.ShowErrorMessage(fieldlabel + Resources.ValidateIsNotNumber);
                }
                return false;
            }

            // A bad bound counts as a configuration problem rather than a user error, so it is
            // logged and the value is accepted without any message box.
            if (!minValueParsed || !maxValueParsed)
            {
                Logging.Instance.LogMessage(Resources.ValidateParsingError1 + fieldlabel + Resources.ValidateParsingError2);
                return true;
            }

            // Field value validation against min and max
            if (!string.IsNullOrWhiteSpace(minValueString) && !string.IsNullOrWhiteSpace(maxValueString))
            {
                // Both bounds are inclusive. Example: with min "1" and max "10", "10" passes and
                // "11" fails with the ValidateBetween message.
                if ((valueInt < minValue) || (valueInt > maxValue))
                {
                    if (bShowMessageBox)
                    {
                        MessageBox.ShowErrorMessage(string.Format(Resources.ValidateBetween, fieldlabel, minValue.ToString(), maxValue.ToString()));
                    }
                    return false;
                }
            }

            // Field value validation against min
            if (string.IsNullOrWhiteSpace(maxValueString) && !string.IsNullOrWhiteSpace(minValueString))
            {
                // With only a minimum given, a value equal to it passes.
                if (valueInt < minValue)
                {
                    if (bShowMessageBox)
                    {
                        MessageBox.ShowErrorMessage(string.Format(Resources.ValidateGreaterThan, fieldlabel, minValue.ToString()));
                    }
                    return false;
                }
            }

            // Field value validation against max
            if (string.IsNullOrWhiteSpace(minValueString) && !string.IsNullOrWhiteSpace(maxValueString))
            {
                // With only a maximum given, a value equal to it passes.
                if (valueInt > maxValue)
                {
                    if (bShowMessageBox)
                    {
                        MessageBox.ShowErrorMessage(string.Format(Resources.ValidateLessThan, fieldlabel, maxValue.ToString()));
                    }
                    return false;
                }
            }

            return true;
        }
    }
}
