/*
 * Pairs a Menu with a Website so one view receives both objects.
 */
using System.Web;
using ElvoDor.Models.physical;

namespace ElvoDor.Models.View
{
    public class BoardViewModel
    {
        public Menu Menu { get; set; }
        
        public Website Website { get; set; }

        public BoardViewModel() { }
    }
}
