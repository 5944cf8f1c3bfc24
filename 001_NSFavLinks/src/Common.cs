/*
 * Provides static helpers for the UI. One grabs the primary screen into a PNG file, and two
 * overloads fill a WPF ComboBox with link categories grouped under profile headers. Both overloads
 * read the category and profile lists from the data layer. They then build the items in a fixed
 * order: an "All Links" entry, the profile groups, in one case the categories that belong to no
 * profile, and an "Add New" entry. Which profiles appear depends on
 * Model_Global.o_currUserSetting.o_CurrentProfile, so that global setting must be loaded before
 * either overload is called. Every method here logs exceptions through ErrorWriter instead of
 * throwing them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using FavLinks_DAL;

namespace NS_FavLinks
{
    public class Common
    {
        // Constructor
        public Common()
        {
        }
        #region ---------------- CAPTURE SCREEN -------------

        /// <summary>
        /// Copies the primary screen into a bitmap of the same size and saves it as printscreen.png
        /// in Screen-Shot\imgs under the user's Documents folder, so each call writes to the same
        /// file name.
        /// </summary>
        public static void Capture_Screen()
        {
            try
            {
                System.Drawing.Bitmap printscreen = new System.Drawing.Bitmap(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width,
                                         System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height);

                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(printscreen as System.Drawing.Image);

                // Source and destination origins are both (0,0), so the screen's top-left corner
                // lands at the bitmap's top-left. Only an area the size of the primary screen is
                // copied.
                graphics.CopyFromScreen(0, 0, 0, 0, printscreen.Size);
                graphics.Dispose();

                // The folder is not created here; if it is missing, Save throws and the catch
                // below logs the message, so no file is written.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Screen-Shot\\imgs\\";
                printscreen.Save(path + "printscreen.png", System.Drawing.Imaging.ImageFormat.Png);
                printscreen.Dispose();
            }
            catch (Exception ex)
            {
                // The exception is logged under this method's tag and swallowed, so the caller
                // gets no sign that the capture failed.
                ErrorWriter.WriteError("Common:Capture_Screen", ex.Message.ToString(), "");
            }
        }


        #endregion


        #region ---------------- COMBOBOX ASSIGN -------------

        /// <summary>
        /// Rebuilds comboBox1 from scratch with categories grouped by profile. Each item's Tag
        /// carries its meaning: 0 for All Links, a profile ID for a header row, a category ID for a
        /// category row and -1 for Add New. Selection handlers can therefore tell the kinds of row
        /// apart by Tag rather than by position or text.
        /// </summary>
        public static void ComboBox_Assign_LinkCategories(ref ComboBox comboBox1)
        {
            try
            {
                 // Data Availability
                Category_Manager c_Category_Manager = new Category_Manager();
                List<c_Category> l_categories = new List<c_Category>();
                // Both lists are fetched again on every call, so each refill reflects what the
                // managers return at that moment.
                l_categories = c_Category_Manager.GetCategoriesList(Model_Global.o_currUserSetting.o_Order, "0");

                Profile_Management c_Profile_Management = new Profile_Management();
                List<c_Profile> l_profiles = new List<c_Profile>();
                l_profiles = c_Profile_Management.GetProfilesList("NewToOld");

                // Combo box
                comboBox1.Items.Clear();

                // ALL LINKS
                ComboBoxItem comboBoxItem1 = new ComboBoxItem();
                comboBoxItem1.Content = "All Links";
                comboBoxItem1.Tag = 0;
                comboBoxItem1.Foreground = Brush_Manager.BRUSH_DropDownBlack();
                comboBox1.Items.Add(comboBoxItem1);


                // A current profile of 0 lists every profile with its categories, followed by the
                // categories tied to no profile. Any other value shows only the matching profile's
                // group.
                if (Model_Global.o_currUserSetting.o_CurrentProfile == 0)
                {

                    // adding profile and categories to profile
                    foreach (c_Profile aProfile in l_profiles)
                    {
                        // label it as the name of profile
                        if (aProfile.o_Profile_ID != 0)
                        {
                            // Profiles with ID 0 get no header row; categories whose profile ID is
                            // 0 are appended after the loop instead.
                            ComboBoxItem comboBoxItemProfile = new ComboBoxItem();
                            comboBoxItemProfile.Content = aProfile.o_Profile_Name;
                            comboBoxItemProfile.Tag = aProfile.o_Profile_ID;
                            comboBoxItemProfile.FontSize = 14; 

                            comboBoxItemProfile.Foreground = Brush_Manager.BRUSH_List_RedFont();
                            comboBoxItemProfile.Background = Brush_Manager.BRUSH_Gray_EDEDED();

                            comboBox1.Items.Add(comboBoxItemProfile);

                            // add all links belonging to this group
                            foreach (c_Category aCategory in l_categories)
                            {
                                // The inner scan over all categories runs once per profile, so
                                // under each header the categories keep the order in which the
                                // category list was returned.
                                if (aProfile.o_Profile_ID == aCategory.o_profile_id)
                                {
                                    ComboBoxItem comboBoxItem = new ComboBoxItem();
                                    // The two leading spaces indent category rows beneath their
                                    // profile header.
                                    comboBoxItem.Content = "  " + aCategory.o_name;
                                    comboBoxItem.Tag = aCategory.o_id;
                                    comboBoxItem.Foreground = Brush_Manager.BRUSH_DarkBlue();
                                    comboBox1.Items.Add(comboBoxItem);
                                }
                            }
                        }
                    }
                    // adding all other nonprofile link categories
                    foreach (c_Category aCategory in l_categories)
                    {
                        // Categories with profile ID 0 have no header, so they go after all the
                        // groups. A category ID of 0 is skipped here as well.
                        if (aCategory.o_profile_id == 0 && aCategory.o_id != 0)
                        {
                            ComboBoxItem comboBoxItem = new ComboBoxItem();
                            comboBoxItem.Content = "  " + aCategory.o_name;
                            comboBoxItem.Tag = aCategory.o_id;
                            comboBoxItem.Foreground = Brush_Manager.BRUSH_DarkBlue();
                            comboBox1.Items.Add(comboBoxItem);
                        }
                    }
                }
                else
                {
                    // Only the profile whose ID equals the current profile gets a header and its
                    // categories, and ungrouped categories are not added in this branch. If no
                    // profile matches, the list holds just All Links and Add New.
                    foreach (c_Profile aProfile in l_profiles)
                    {
                        if (aProfile.o_Profile_ID == Model_Global.o_currUserSetting.o_CurrentProfile)
                        {
                            ComboBoxItem comboBoxItemProfile = new ComboBoxItem();
                            comboBoxItemProfile.Content = aProfile.o_Profile_Name;
                            comboBoxItemProfile.Tag = aProfile.o_Profile_ID;
                            comboBoxItemProfile.FontSize = 14; 

                            comboBoxItemProfile.Foreground = Brush_Manager.BRUSH_List_RedFont();
                            comboBoxItemProfile.Background = Brush_Manager.BRUSH_Gray_EDEDED();

                            comboBox1.Items.Add(comboBoxItemProfile);

                            // add all links belonging to this group
                            foreach (c_Category aCategory in l_categories)
                            {
                                if (aProfile.o_Profile_ID == aCategory.o_profile_id)
                                {
                                    ComboBoxItem comboBoxItem = new ComboBoxItem();
                                    comboBoxItem.Content = "  " + aCategory.o_name;
                                    comboBoxItem.Tag = aCategory.o_id;
                                    comboBoxItem.Foreground = Brush_Manager.BRUSH_DarkBlue();
                                    comboBox1.Items.Add(comboBoxItem);
                                }
                            }
                        }
                    }
                }

                // ADD NEW
                ComboBoxItem comboBoxItemD = new ComboBoxItem();
                comboBoxItemD.Content = "Add New";
                // Tag -1 marks Add New, which sets it apart from All Links (0) and from real IDs.
                comboBoxItemD.Tag = -1;
                comboBoxItemD.Foreground = Brush_Manager.BRUSH_DropDownBlack();
                comboBox1.Items.Add(comboBoxItemD);

            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, and any items added before the failure stay
                // in the combo box.
                ErrorWriter.WriteError("FavLink_Control:AssignCategories", ex.Message.ToString(), "");
            }
        }
        /// <summary>
        /// Builds the same list as the one-argument overload and also selects the row whose
        /// category ID equals p_category. Here the ungrouped category rows have no leading indent.
        /// If no category matches p_category, this method sets no selection.
        /// </summary>
        public static void ComboBox_Assign_LinkCategories(ref ComboBox comboBox1, int p_category)
        {
            try
            {
                // Data Availability
                Category_Manager c_Category_Manager = new Category_Manager();
                List<c_Category> l_categories = new List<c_Category>();
                l_categories = c_Category_Manager.GetCategoriesList(Model_Global.o_currUserSetting.o_Order, "0");

                Profile_Management c_Profile_Management = new Profile_Management();
                List<c_Profile> l_profiles = new List<c_Profile>();
                l_profiles = c_Profile_Management.GetProfilesList("NewToOld");

                // Combo box
                comboBox1.Items.Clear();

                // ALL LINKS
                ComboBoxItem comboBoxItem1 = new ComboBoxItem();
                comboBoxItem1.Content = "All Links";
                comboBoxItem1.Tag = 0;
                comboBoxItem1.Foreground = Brush_Manager.BRUSH_DropDownBlack();
                comboBox1.Items.Add(comboBoxItem1);


                if (Model_Global.o_currUserSetting.o_CurrentProfile == 0)
                {
                    // classic_ticker holds the index the next added item will get, and it starts
                    // at 1 because All Links already sits at index 0. Example: one profile holding
                    // categories 7 and 9 with p_category 9 puts the header at index 1, category 7
                    // at 2 and category 9 at 3, so SelectedIndex becomes 3.
                    int classic_ticker = 1;
                    // adding profile and categories to profile
                    foreach (c_Profile aProfile in l_profiles)
                    {
                        // label it as the name of profile
                        if (aProfile.o_Profile_ID != 0)
                        {
                            ComboBoxItem comboBoxItemProfile = new ComboBoxItem();
                            comboBoxItemProfile.Content = aProfile.o_Profile_Name;
                            comboBoxItemProfile.Tag = aProfile.o_Profile_ID;
                            comboBoxItemProfile.FontSize = 14; 

                            comboBoxItemProfile.Foreground = Brush_Manager.BRUSH_List_RedFont();
                            comboBoxItemProfile.Background = Brush_Manager.BRUSH_Gray_EDEDED();

                            comboBox1.Items.Add(comboBoxItemProfile);
                            // The header row takes an index too, so the counter must advance here
                            // or every later selection would land one row too early.
                            classic_ticker++;

                            // add all links belanguging to this group
                            foreach (c_Category aCategory in l_categories)
                            {
                                if (aProfile.o_Profile_ID == aCategory.o_profile_id)
                                {
                                    ComboBoxItem comboBoxItem = new ComboBoxItem();
                                    comboBoxItem.Content = "  " + aCategory.o_name;
                                    comboBoxItem.Tag = aCategory.o_id;
                                    comboBoxItem.Foreground = Brush_Manager.BRUSH_DarkBlue();
                                    comboBox1.Items.Add(comboBoxItem);

                                    // settin up selected category
                                    if (p_category == aCategory.o_id)
                                    {
                                        // The index is valid at this point because the matching
                                        // item was just added at that position, even though more
                                        // items follow.
                                        comboBox1.SelectedIndex = classic_ticker;
                                    }
                                    classic_ticker++;
                                }
                            }
                        }
                    }
                    // adding all other nonprofile link categories
                    foreach (c_Category aCategory in l_categories)
                    {
                        // The counter carries on from the grouped rows, so ungrouped categories
                        // get indices after every profile group.
                        if (aCategory.o_profile_id == 0 && aCategory.o_id != 0)
                        {
                            ComboBoxItem comboBoxItem = new ComboBoxItem();
                            comboBoxItem.Content = aCategory.o_name;
                            comboBoxItem.Tag = aCategory.o_id;
                            comboBoxItem.Foreground = Brush_Manager.BRUSH_DarkBlue();
                            comboBox1.Items.Add(comboBoxItem);

                            // settin up selected category
                            if (p_category == aCategory.o_id)
                            {
                                comboBox1.SelectedIndex = classic_ticker;
                            }
                            classic_ticker++;
                        }
                    }
                }
                else
                {
                    // The counting works as in the branch above, but only over the current
                    // profile's header and its categories.
                    int classic_ticker = 1;
                    foreach (c_Profile aProfile in l_profiles)
                    {
                        if (aProfile.o_Profile_ID == Model_Global.o_currUserSetting.o_CurrentProfile)
                        {
                            ComboBoxItem comboBoxItemProfile = new ComboBoxItem();
                            comboBoxItemProfile.Content = aProfile.o_Profile_Name;
                            comboBoxItemProfile.Tag = aProfile.o_Profile_ID;

                            comboBoxItemProfile.FontSize = 14; 

                            comboBoxItemProfile.Foreground = Brush_Manager.BRUSH_List_RedFont();
                            comboBoxItemProfile.Background = Brush_Manager.BRUSH_Gray_EDEDED();

                            comboBox1.Items.Add(comboBoxItemProfile);
                            classic_ticker++;

                            // add all links belonging to this group
                            foreach (c_Category aCategory in l_categories)
                            {
                                if (aProfile.o_Profile_ID == aCategory.o_profile_id)
                                {
                                    ComboBoxItem comboBoxItem = new ComboBoxItem();
                                    comboBoxItem.Content = "  " + aCategory.o_name;
                                    comboBoxItem.Tag = aCategory.o_id;
                                    comboBoxItem.Foreground = Brush_Manager.BRUSH_DarkBlue();
                                    comboBox1.Items.Add(comboBoxItem);

                                    // settin up selected category
                                    if (p_category == aCategory.o_id)
                                    {
                                        comboBox1.SelectedIndex = classic_ticker;
                                    }
                                    classic_ticker++;
                                }
                            }
                        }
                    }
                }

                // ADD NEW
                ComboBoxItem comboBoxItemD = new ComboBoxItem();
                comboBoxItemD.Content = "Add New";
                comboBoxItemD.Tag = -1;
                comboBoxItemD.Foreground = Brush_Manager.BRUSH_DropDownBlack();
                comboBox1.Items.Add(comboBoxItemD);

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("FavLink_Control:AssignCategories", ex.Message.ToString(), "");
            }
        }

        #endregion


    }
}
