/*
 * Computes how many pages are needed to show a number of items on a grid of columns by rows,
 * rounding up and never returning fewer than one page.
 */
using System.Linq;
using System.Windows;

using System.Net.Sockets;

using System.Xml.Serialization;

using NS_FavLinks;


using System.Windows.Threading;

namespace NS_FavLinks
{
    public class ObjectsOnScreen_Manager
    {

        // ***********************************************************
        public ObjectsOnScreen_Manager()
        {
        }

        /// <summary>
        /// Example: 10 items on 3 columns by 2 rows gives 10 / 6 = 1.67, which is truncated to 1
        /// and raised to 2 because of the fractional part; 0 items gives 0, which is raised to 1.
        /// </summary>
        public int GetNumberOfPages(int p_AllNumberOfItems, int p_col_Num,int p_row_Num)
        {
            // We first need to get the number of pages . Page number start from 1 and goes up
            int l_num_of_pages = 1;
            int l_page_size = p_col_Num * p_row_Num;
              
            double l_page_num = p_AllNumberOfItems / (double)l_page_size;
            l_num_of_pages = (int)l_page_num;
            double l_two_digits_after_dot = l_page_num - (int)l_page_num;
            if (l_two_digits_after_dot > 0)
            {
                l_num_of_pages = l_num_of_pages + 1;
            }
            if (l_num_of_pages == 0)
            {
                l_num_of_pages = l_num_of_pages + 1;
            }

            return l_num_of_pages;
        }
    }

}
