/*
 * Holds program-wide static state shared by the forms: assembly metadata strings, the run form and
 * its text boxes, the help window count and the thread priority. Small helpers parse integers,
 * clean space-delimited input lines, write to the run output box and set the calling thread's
 * priority. GetAssemblyAttributes must run before the metadata strings are read. runTextOut must
 * be assigned before Prn or PLn is called, since both append straight to it.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace MyNamespace
{
	/// <summary>
	/// utility functions
	/// </summary>
    public class Global
    {
        public static string system;
        public static string title;
        public static string description; 
        public static string configuration;
        public static string company;
        public static string product;
        public static string copyright;
        public static string trademark;
        public static string name1;
        public static string name2;
        public static string version;
        public static string author;
        public static string address;
        public static string command;
        public static string myURL;
        public static string programURL;
        public static RunForm objRunForm;
        /// <summary>
        /// HelpForm.Help refuses to open another window once this reaches 3.
        /// </summary>
        public static int helpUp   = 0; // records number of help forms up
        public static string pName; // used by help form
        public static bool parmsDone = false;
        /// <summary>
        /// HelpForm's timer closes every open help window as soon as this is false.
        /// </summary>
        public  static bool runFormUp = false;
        public static System.Windows.Forms.RichTextBox runTextIn;
        public static System.Windows.Forms.RichTextBox runTextOut;
		/// <summary>
		/// Holds the normalized level last set by SetPriority, always in the range -2 to 2 once
		/// SetPriority has run.
		/// </summary>
		public static int  pri;


        public Global()
		{
		}
        /// <summary>
        /// int.Parse throws on null, empty, non-numeric or out-of-range text, and any exception
        /// becomes false, so "12" gives true and "3000000000" gives false.
        /// </summary>
        public static bool IsInt32(string sInt32)
        {
            try
                { int result = int.Parse(sInt32);
                  return true;}
            catch
                { return false;}
        }
        /// <summary>
        /// Treats commas and double quotes as spaces, trims the ends and collapses runs of spaces,
        /// so that a line can be split on single spaces. For example, ' 5,  7 "9"' becomes "5 7 9".
        /// Null input throws inside the try and yields an empty string.
        /// </summary>
        public static string DeleteExtraDelimiters(string st)
        {
            try
                {
				string s = st;
                s = s.Replace(',',' ');
                s = s.Replace('"',' ');

                //remove leading and trailing spaces
                char  [] cArr = new char[1] {' '};
                s = s.Trim(cArr);

                //remove extra delimiters
                for(int j = 1; j < (s.Length-2); j++)
                    if(s[j] == ' ' & s[j+1] == ' ')
                        {
                        s = s.Substring(0,j) + s.Substring(j+1);
                        // Stepping back rechecks the same position after a removal, so runs of
                        // three or more spaces shrink to one.
                        j--;
                        }
                return s;
			    }
            catch{return "";}
        }
 		/// <summary>
 		/// Reads the SYSTEM environment variable and the executing assembly's metadata attributes;
 		/// an attribute that is absent leaves its field unchanged. The metadata is then copied into
 		/// name1, name2, author and address for the About form, and pName is derived for the help
 		/// form.
 		/// </summary>
 		public static void GetAssemblyAttributes()
       {system = Environment.GetEnvironmentVariable("SYSTEM");

      // Iterate through the attributes for this assembly
      object [] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(false);
      foreach(object attr in attributes)
         {// Check for the AssemblyTitleAttribute 
         if (attr is AssemblyTitleAttribute)
            title = ((AssemblyTitleAttribute) attr).Title;  

         // Check for the AssemblyDescriptionAttribute
         if(attr is AssemblyDescriptionAttribute)
             description = ((AssemblyDescriptionAttribute) attr).Description;

         // Check for the AssemblyConfigurationAttribute
         if(attr is AssemblyConfigurationAttribute)
            configuration = ((AssemblyConfigurationAttribute) attr).Configuration;

         // Check for the AssemblyCompanyAttribute
         if(attr is AssemblyCompanyAttribute)
            company = ((AssemblyCompanyAttribute) attr).Company;

         // Check for the AssemblyProductAttribute
         if(attr is AssemblyProductAttribute)
            product = ((AssemblyProductAttribute) attr).Product;

         // Check for the AssemblyCopyrightAttribute
         if(attr is AssemblyCopyrightAttribute)
            copyright = ((AssemblyCopyrightAttribute) attr).Copyright;

         // Check for the AssemblyTrademarkAttribute
         if(attr is AssemblyTrademarkAttribute)
            trademark = ((AssemblyTrademarkAttribute) attr).Trademark;
         }
       Version ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
       version = "C# Version " + ver.ToString();
       
       name1 = product;
       name2 = description;
       author= copyright;
       address = trademark;
       // title must have been set by an AssemblyTitleAttribute; if it is null, Split throws here.
       string [] sArr = title.Split(' ');

       // The first word of the title, such as "Andrica" from "Andrica Conjecture", names the help file.
       pName = sArr[0];

       myURL = "user@mail.example  http://www.primes-home.example/";
       
       }

        /// <summary>
        /// Appends without a newline; PLn is the variant that ends the line.
        /// </summary>
        public static void Prn(string st)
        {runTextOut.AppendText(st);
         
        }
        public static void PLn(string st)
        {Prn(st + "\n");
        }
      
        public static void DisplayPriority()
        {
		// Reports the calling thread's priority by its enum name, for example "Priority is
		// Normal".
		String priS = System.Threading.Thread.CurrentThread.Priority.ToString();
		PLn("Priority is " + priS);
		}

        /// <summary>
        /// Maps 2, 1, -1 and -2 to Highest, AboveNormal, BelowNormal and Lowest. Any other value,
        /// such as 5, is stored as 0 with Normal priority. Only the thread that calls this is
        /// affected.
        /// </summary>
        public static void SetPriority(int p)
        {// set the priority of the main thread
        if(p == 2)
		  System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Highest;
		else if(p == 1)
		  System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.AboveNormal;
		else if(p == -1)
		  System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.BelowNormal;
		else if(p == -2)
		  System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Lowest;
		else
		  {p = 0;  System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;}
		pri  = p;
		} 
        
    }
}
