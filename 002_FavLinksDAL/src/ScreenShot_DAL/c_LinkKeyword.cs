/*
 * A keyword name with its id, group and owning link id; c_Slide keeps a list of these.
 */
namespace ScreenShot_DAL
{
    public class c_LinkKeyword
    {
        public int keyword_id;
        public int keyword_group;
        public int link_id;
        public string keyword_name = "";     
    }

}
