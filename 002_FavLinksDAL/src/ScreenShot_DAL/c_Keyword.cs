/*
 * Holds a keyword's id, name and group as public fields.
 */
namespace ScreenShot_DAL
{
    public class c_Keyword
    {
        public c_Keyword()
        {
        }

        public int keyword_id=0;
        public string keyword_name="";
        public int keyword_group=0;
    }
}
