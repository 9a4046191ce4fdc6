/*
 * Validates a string holding several email addresses separated by a delimiter, checking each
 * address against a simple pattern and stopping at the first that fails.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace Renlerio.Core.DataAnnotations
{
    public class EmailAddressDelimitedAttribute : ValidationAttribute
    {
        public string Delimiter { get; set; }

        public EmailAddressDelimitedAttribute(string delimiter = null)
        {
            // A null or empty delimiter falls back to the platform newline.
            Delimiter =  string.IsNullOrEmpty(delimiter) ? Environment.NewLine : delimiter;
        }

        public override bool IsValid(object value)
        {
            bool matchResult = true;
            if (value is string)
            {
                Regex rgx = new Regex(@"^.+@[^\.].*\.[a-z]{2,}$");
                // Each character of Delimiter splits on its own, so "\r\n" splits on either; empty
                // pieces are dropped, so an empty string passes.
                var splitList = value.ToString().Split(Delimiter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                foreach (var item in splitList)
                {
                    matchResult = rgx.Match(item).Success;
                    if (!matchResult)
                    {
                        break;
                    }                        
                }
            }            
            return matchResult;
        }

        public override string FormatErrorMessage(string name)
        {
            return name + " has invalid email address(es).";
        }
    }
}
