/*
 * A user profile returned by the RCS service, with nested Customer and Plan objects. The Display
 * attributes give human-readable labels for each field and do not change the stored values.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenviTec.PInvokeRestAPI.Models.RCS
{
    public class ResultContent
    {
        [Display(Name = "First Name")]
        public string FirstName { get; set; }

        [Display(Name = "Last Name")]
        public string LastName { get; set; }

        [Display(Name = "Email Address")]
        public string Email { get; set; }

        [Display(Name = "Phone No.")]
        public string Phone { get; set; }

        [Display(Name = "Time Zone")]
        public string TimeZone { get; set; }

        [Display(Name = "Language")]
        public string Language { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// May be null when the payload has no customer, so dereferencing it needs a check.
        /// </summary>
        public Customer Customer { get; set; }
        public Plan Plan { get; set; }
    }

    public class Customer
    {
        /// <summary>
        /// Shown under the label "Company", although the property is called Name.
        /// </summary>
        [Display(Name = "Company")]
        public string Name { get; set; }
        public string ReferenceKey { get; set; }
        public string Language { get; set; }
        public string Status { get; set; }
    }

    public class Plan
    {
        public string Code { get; set; }

        [Display(Name = "Plan Name")]
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// AllowedUnits and UnitsSent are plain ints, so both read 0 when the payload omits them.
        /// </summary>
        [Display(Name = "Allowed Units")]
        public int AllowedUnits { get; set; }

        [Display(Name = "Units Sent")]
        public int UnitsSent { get; set; }
    }
}
