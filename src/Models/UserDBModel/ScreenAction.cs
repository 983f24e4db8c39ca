/*
 * Named action labels, each a static string property whose value is its own name; the private
 * setters mean only this class can change them, so callers read them as fixed values.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace ZenbeRia.Models.UserDBModel
{
   public class ScreenAction
    {
        public static string Save { get; private set; } = "Save";
        public static string Update { get; private set; } = "Update";
        public static string Delete { get; private set; } = "Delete";
        public static string Approve { get; private set; } = "Approve";
        public static string Get{ get; private set; } = "Get";
        public static string Post { get; private set; } = "Post";
        public static string Put { get; private set; } = "Put";
    }
}
