/*
 * Reads and writes rows of the CATS table in a SQL Server Compact database file under the user's
 * Personal folder, and maps each row to a c_Category. Each data method opens its own connection
 * from the shared connection string, runs parameterised SQL, and closes the connection in a
 * finally block. A failure is logged through ErrorWriter and becomes a return value (0, false, a
 * blank category, or an empty or partial list) instead of an exception. The list readers share
 * GetSorting for their ORDER BY clause and Get_Data for row mapping. The two reordering methods
 * read the current list through those readers, then write new order values in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using FavLinks_DAL;

namespace FavLinks_DAL
{
    public class Category_Manager
    {
        /// <summary>
        /// Set once per instance. Every method builds a new SqlCeConnection from it, so an instance
        /// never holds an open connection between calls.
        /// </summary>
        private string connString = "";

        public Category_Manager()
        {
            // The path is the user's Personal folder plus a fixed relative path, so every instance
            // under the same account opens the same database file.
            connString = "Data Source='" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Screen-Shot\\data\\screen_shot.sdf'; LCID=1033;  Password=<database-password>; Encrypt = TRUE;";
        }

        /// <summary>
        /// Copies the current row of an open reader into a new c_Category by column name. The
        /// caller must have called Read first. Each non-null column must hold exactly the cast
        /// type, because unboxing to int, string or DateTime throws otherwise; that exception lands
        /// in the calling method's catch.
        /// </summary>
        private c_Category Get_Data(SqlCeDataReader reader)
        {
            c_Category o_category = new c_Category();

            // A NULL column leaves the matching field as the new c_Category holds it.
            if (reader["id"] != DBNull.Value)
            {
                o_category.o_id = (int)reader["id"];
            }

            if (reader["name"] != DBNull.Value)
            {
                o_category.o_name = (string)reader["name"];
            }

            if (reader["img"] != DBNull.Value)
            {
                o_category.o_img = (string)reader["img"];
            }

            if (reader["dateCreated"] != DBNull.Value)
            {
                o_category.o_dateCreated = (DateTime)reader["dateCreated"];
            }

            if (reader["profile"] != DBNull.Value)
            {
                o_category.o_profile_id = (int)reader["profile"];
            }

            if (reader["order"] != DBNull.Value)
            {
                o_category.o_order = (int)reader["order"];
            }

            if (reader["rank"] != DBNull.Value)
            {
                o_category.o_rank = (int)reader["rank"];
            }

            return o_category;
        }

        /// <summary>
        /// Inserts one category and returns the id the table assigned to it. The method returns 0
        /// when anything fails.
        /// </summary>
        public int AddNewCategory(c_Category p_category)
        {
            int newID = 0;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sqlStatement = "";
                sqlStatement += " INSERT INTO CATS ";
                sqlStatement += " ( ";
                sqlStatement += " [name], ";
                sqlStatement += " [img], ";
                sqlStatement += " [dateCreated], ";
                sqlStatement += " [profile], ";
                sqlStatement += " [order], ";
                sqlStatement += " [rank] ";
                sqlStatement += " ) ";
                sqlStatement += " VALUES ";
                sqlStatement += " ( ";
                sqlStatement += " @p_name, ";
                sqlStatement += " @p_img, ";
                sqlStatement += " @p_dateCreated, ";
                sqlStatement += " @p_profile, ";
                sqlStatement += " @p_order, ";
                sqlStatement += " @p_rank ";
                sqlStatement += " ) ";

                SqlCeCommand command = new SqlCeCommand(sqlStatement, conn);

                // o_id is not sent, because the table assigns the id, which is read back below.
                command.Parameters.Add("@p_name", SqlDbType.NVarChar).Value = p_category.o_name;
                command.Parameters.Add("@p_img", SqlDbType.NVarChar).Value = p_category.o_img;
                command.Parameters.Add("@p_dateCreated", SqlDbType.DateTime).Value = p_category.o_dateCreated;
                command.Parameters.Add("@p_profile", SqlDbType.Int).Value = p_category.o_profile_id;
                command.Parameters.Add("@p_order", SqlDbType.Int).Value = p_category.o_order;
                command.Parameters.Add("@p_rank", SqlDbType.Int).Value = p_category.o_rank;

                command.ExecuteNonQuery();

                // This runs on the same open connection as the insert, because @@IDENTITY reports
                // the last identity generated in that session. A new connection would not see the
                // row just added.
                SqlCeCommand identityCommand = new SqlCeCommand("SELECT @@IDENTITY AS Id", conn);
                object objCat = identityCommand.ExecuteScalar();

                if (objCat != null)
                {
                    // The scalar is parsed through its text, so any numeric type the engine
                    // returns becomes an int.
                    newID = int.Parse(objCat.ToString());
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown. The caller sees the initial 0 for any
                // failure, whether it happened before or after the row was written.
                ErrorWriter.WriteError("Link_Manager:AddNewCategory", ex.Message.ToString(), "");
            }
            finally
            {
                // Open can fail and leave the connection closed, so Close is called only when it
                // actually opened.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return newID;
        }

        /// <summary>
        /// Overwrites all six data columns of the row whose id equals p_category.o_id, dateCreated
        /// and rank included. The caller must pass a fully loaded category, for example one from
        /// GetCategoryByID, or those values are replaced. The method returns true whenever no
        /// exception occurs, even when no row matched the id.
        /// </summary>
        public bool UpdateCategory(c_Category p_category)
        {
            Boolean rtnVal = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sqlStatement = "";
                sqlStatement += " UPDATE CATS ";
                sqlStatement += " SET ";
                sqlStatement += " [name] = @p_name, ";
                sqlStatement += " [img] = @p_img, ";
                sqlStatement += " [dateCreated] = @p_dateCreated, ";
                sqlStatement += " [profile] = @p_profile, ";
                sqlStatement += " [order] = @p_order, ";
                sqlStatement += " [rank] = @p_rank ";
                sqlStatement += "   WHERE id = @p_id ";

                SqlCeCommand command = new SqlCeCommand(sqlStatement, conn);

                command.Parameters.Add("@p_id", SqlDbType.Int).Value = p_category.o_id;
                command.Parameters.Add("@p_name", SqlDbType.NVarChar).Value = p_category.o_name;
                command.Parameters.Add("@p_img", SqlDbType.NVarChar).Value = p_category.o_img;
                command.Parameters.Add("@p_dateCreated", SqlDbType.DateTime).Value = p_category.o_dateCreated;
                command.Parameters.Add("@p_profile", SqlDbType.Int).Value = p_category.o_profile_id;
                command.Parameters.Add("@p_order", SqlDbType.Int).Value = p_category.o_order;
                command.Parameters.Add("@p_rank", SqlDbType.Int).Value = p_category.o_rank;

                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:UpdateCategory", ex.Message.ToString(), "");
                rtnVal = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// Deletes the CATS row with the given id. The method returns true when no exception
        /// occurs, so a missing id also gives true.
        /// </summary>
        public bool RemoveCategory(int p_categoryID)
        {
            Boolean rtnVal = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sqlStatement = "";
                sqlStatement += " DELETE FROM CATS ";
                sqlStatement += " WHERE [id] = @p_id ";

                SqlCeCommand command = new SqlCeCommand(sqlStatement, conn);

                command.Parameters.Add("@p_id", SqlDbType.Int).Value = p_categoryID;

                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:RemoveCategory", ex.Message.ToString(), "");
                rtnVal = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// Moves a category to a slot and makes room for it by shifting the order of p_Old_category
        /// and every category after it up by 1. The moved category then takes p_category.o_order.
        /// Example: A=1, B=2, C=3, old category B, moved C with o_order 2. B becomes 3 and C
        /// becomes 4 in the loop, then C is set to 2. The result is A=1, C=2, B=3.
        /// </summary>
        public bool UpdateCategoryOrder(c_Category p_category, c_Category p_Old_category)
        {
            Boolean rtnVal = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                Boolean flag = false;

                string sqlStatement;

                SqlCeCommand command;

                List<c_Category> _categories = new List<c_Category>();

                // The list comes from a separate connection before the transaction begins. It is
                // in custom order with "All Links" (id 0) first, so an old category with id 0
                // matches at once and every row shifts.
                _categories = GetCategoriesList("CustomOrder", "0");
                // The shifts and the new order are committed together; a failure part way closes
                // the connection uncommitted, which rolls every shift back.
                SqlCeTransaction transaction = conn.BeginTransaction();

                foreach (c_Category cats in _categories)
                {
                    // The flag stays set once the old category is found, so it and every later
                    // entry are shifted. If its id is not in the list, nothing shifts.
                    if (p_Old_category.o_id == cats.o_id)
                    {
                        flag = true;
                    }

                    if (flag)
                    {
                        sqlStatement = "";
                        sqlStatement += " UPDATE CATS ";
                        sqlStatement += " SET ";
                        sqlStatement += " [order] = ([order] + 1) ";
                        sqlStatement += " WHERE id = @p_id ";

                        command = new SqlCeCommand(sqlStatement, conn, transaction);

                        command.Parameters.Add("@p_id", SqlDbType.Int).Value = cats.o_id;

                        command.ExecuteNonQuery();
                    }
                }

                // A moved category with id 0 skips this write and leaves only the shift. Otherwise
                // this write overwrites any shift the category received in the loop.
                if (p_category.o_id != 0)
                {
                    sqlStatement = "";
                    sqlStatement += " UPDATE CATS ";
                    sqlStatement += " SET ";
                    sqlStatement += " [order] = @p_order ";
                    sqlStatement += " WHERE id = @p_id ";

                    command = new SqlCeCommand(sqlStatement, conn, transaction);

                    command.Parameters.Add("@p_id", SqlDbType.Int).Value = p_category.o_id;
                    command.Parameters.Add("@p_order", SqlDbType.Int).Value = p_category.o_order;

                    command.ExecuteNonQuery();
                }
                // Commit is the last statement in the try block. An exception in any update above
                // skips it and goes to the catch.
                transaction.Commit();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:UpdateLink", ex.Message.ToString(), "");
                rtnVal = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// Renumbers every order value to consecutive integers following the current custom order,
        /// which closes gaps left by deletes and shifts. Example: orders 2, 5, 5, 9 become 1, 2, 3,
        /// 4. Rows with equal order keep whatever sequence the query returned them in.
        /// </summary>
        public bool CleanupCategoriesOrder()
        {
            Boolean rtnVal = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sqlStatement;

                SqlCeCommand command;

                List<c_Category> _categories = new List<c_Category>();

                // Get_AllCategoriesList ignores profiles, so categories of every profile share one
                // numbering.
                _categories = Get_AllCategoriesList("CustomOrder");
                // Committed once every row is numbered, so a failure part way renumbers none.
                SqlCeTransaction transaction = conn.BeginTransaction();

                // The list starts with "All Links" (id 0, order 0), which matches no row, so the
                // real categories are numbered from 1.
                int i = 0;

                foreach (c_Category cats in _categories)
                {
                    sqlStatement = "";
                    sqlStatement += " UPDATE CATS ";
                    sqlStatement += " SET ";
                    sqlStatement += " [order] = @p_order ";
                    sqlStatement += " WHERE id = @p_id ";

                    command = new SqlCeCommand(sqlStatement, conn, transaction);

                    command.Parameters.Add("@p_id", SqlDbType.Int).Value = cats.o_id;
                    command.Parameters.Add("@p_order", SqlDbType.Int).Value = i;

                    command.ExecuteNonQuery();

                    i++;
                }
                transaction.Commit();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:UpdateLink", ex.Message.ToString(), "");
                rtnVal = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// Adds 1 to the stored rank of the category whose id matches. The increment happens in
        /// SQL, so p_category.o_rank is neither read nor updated. A NULL rank stays NULL, since
        /// NULL + 1 is NULL in SQL. Rank drives the "TopVisited" sort.
        /// </summary>
        public bool CategoryRankPlusOne(c_Category p_category)
        {
            Boolean rtnVal = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sqlStatement = "";
                sqlStatement += " UPDATE CATS ";
                sqlStatement += " SET  ";
                sqlStatement += " rank = (rank+1) ";
                sqlStatement += " WHERE id = @p_id ";

                SqlCeCommand command = new SqlCeCommand(sqlStatement, conn);

                command.Parameters.Add("@p_id", SqlDbType.Int).Value = p_category.o_id;

                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Category_Manager:CategoryRankPlusOne", ex.Message.ToString(), "");
                rtnVal = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// Turns a sort key into the ORDER BY clause that callers append after their SELECT and
        /// optional WHERE. The keys are matched case-sensitively.
        /// </summary>
        private string GetSorting(string p_order)
        {
            string sqlStatement = "";

            switch (p_order)
            {
                case "OldToNew":
                    sqlStatement += " ORDER BY [id] ASC ";
                    break;
                case "NewToOld":
                    sqlStatement += " ORDER BY [id] DESC ";
                    break;
                case "TopVisited":
                    sqlStatement += " ORDER BY [rank] DESC ";
                    break;
                case "CustomOrder":
                    sqlStatement += " ORDER BY [order] ASC ";
                    break;
                // Any other key, including null, sorts by newest dateCreated first.
                default:
                    sqlStatement += " ORDER BY [dateCreated] DESC ";
                    break;
            }

            return sqlStatement;
        }

        /// <summary>
        /// Returns the categories in the requested order, limited to one profile unless p_profile
        /// is "0", with a synthetic "All Links" entry added. With the defaults, all profiles come
        /// back newest id first.
        /// </summary>
        public List<c_Category> GetCategoriesList(string p_order = "NewToOld", string p_profile = "0")
        {
            List<c_Category> groups = new List<c_Category>();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                // open the connection
                conn.Open();

                // set the SQL string
                string sqlStatement = "";

                sqlStatement += " SELECT * FROM CATS ";

                // The filter and its parameter are added under the same test, so the SQL text and
                // the parameter list always match.
                if (p_profile != "0")
                {
                    sqlStatement += " WHERE profile = @p_profile ";
                }

                sqlStatement += GetSorting(p_order);

                // Initialize the command
                SqlCeCommand command = new SqlCeCommand(sqlStatement, conn);

                if (p_profile != "0")
                {
                    command.Parameters.Add("@p_profile", SqlDbType.NVarChar).Value = p_profile;
                }

                // run the sp and
                // fill the reader
                reader = command.ExecuteReader();

                // if the reader is not empty
                while (reader.Read())
                {
                    groups.Add(Get_Data(reader));
                }

                // This entry is built after reading and placed in front of the sorted rows, so
                // "All Links" comes first under every sort key. It is never written to the table.
                // If reading fails, the catch skips this step, and the caller gets whatever rows
                // were read, without the entry.
                c_Category o_category = new c_Category();
                o_category.o_id = 0;
                o_category.o_name = "All Links";
                o_category.o_img = "Fav-LinksDefault.png";
                o_category.o_editable = false;
                o_category.o_order = 0;

                groups.Insert(0, o_category);
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:GetCategoriesList", ex.Message.ToString(), "");
            }
            finally
            {
                // close the reader
                if (reader != null)
                {
                    // The reader is closed before the connection it reads from.
                    reader.Close();
                }
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return groups;
        }

        /// <summary>
        /// Works like GetCategoriesList with no profile filter, so every row comes back, plus "All
        /// Links" at index 0. CleanupCategoriesOrder relies on that entry taking order 0.
        /// </summary>
        public List<c_Category> Get_AllCategoriesList(string p_order = "NewToOld")
        {
            List<c_Category> groups = new List<c_Category>();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                // open the connection
                conn.Open();

                // set the SQL string
                string sqlStatement = "";

                sqlStatement += " SELECT * FROM CATS ";

                sqlStatement += GetSorting(p_order);

                // Initialize the command
                SqlCeCommand command = new SqlCeCommand(sqlStatement, conn);

                // run the sp and
                // fill the reader
                reader = command.ExecuteReader();

                // if the reader is not empty
                while (reader.Read())
                {
                    groups.Add(Get_Data(reader));
                }

                c_Category o_category = new c_Category();
                o_category.o_id = 0;
                o_category.o_name = "All Links";
                o_category.o_img = "Fav-LinksDefault.png";
                o_category.o_editable = false;
                o_category.o_order = 0;

                groups.Insert(0, o_category);
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:GetCategoriesList", ex.Message.ToString(), "");
            }
            finally
            {
                // close the reader
                if (reader != null)
                {
                    reader.Close();
                }
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return groups;
        }

        /// <summary>
        /// Returns a fresh c_Category when no row has the id or the query fails, so the result
        /// alone cannot tell those two cases apart. If several rows matched, the last one read is
        /// kept.
        /// </summary>
        public c_Category GetCategoryByID(int p_catID)
        {
            c_Category _catItem = new c_Category();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                // open the connection
                conn.Open();

                // set the SQL string
                string sqlStatement = "";

                sqlStatement += " SELECT * FROM CATS ";
                sqlStatement += " WHERE id = @p_catID ";

                // Initialize the command
                SqlCeCommand command = new SqlCeCommand(sqlStatement, conn);
                command.Parameters.Add("@p_catID", SqlDbType.Int).Value = p_catID;

                // run the sp and
                // fill the reader
                reader = command.ExecuteReader();

                // if the reader is not empty
                while (reader.Read())
                {
                    _catItem = Get_Data(reader);
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:GetCategoryByID", ex.Message.ToString(), "");
            }
            finally
            {
                // close the reader
                if (reader != null)
                {
                    reader.Close();
                }
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return _catItem;
        }

        /// <summary>
        /// Works like GetCategoriesList but stops after 20 rows and adds no "All Links" entry, so
        /// every returned item is a real row.
        /// </summary>
        public List<c_Category> Get_Top20_CategoriesList(string p_order = "NewToOld", string p_profile = "0")
        {
            List<c_Category> groups = new List<c_Category>();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                // open the connection
                conn.Open();

                // set the SQL string
                string sqlStatement = "";

                sqlStatement += " SELECT * FROM CATS ";

                if (p_profile != "0")
                {
                    sqlStatement += " WHERE profile = @p_profile ";
                }

                sqlStatement += GetSorting(p_order);

                // Initialize the command
                SqlCeCommand command = new SqlCeCommand(sqlStatement, conn);

                if (p_profile != "0")
                {
                    command.Parameters.Add("@p_profile", SqlDbType.NVarChar).Value = p_profile;
                }

                // run the sp and
                // fill the reader
                reader = command.ExecuteReader();

                // if the reader is not empty
                int i = 0;
                while (reader.Read())
                {
                    groups.Add(Get_Data(reader));
                    i++;
                    // The count is checked after each add, so exactly 20 rows are kept when more
                    // exist. Example: with 35 categories sorted by "TopVisited", the 20 highest
                    // ranks come back. With fewer than 20 rows, the loop ends when Read returns
                    // false.
                    if (i >= 20)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:Get_Top20_CategoriesList", ex.Message.ToString(), "");
            }
            finally
            {
                // close the reader
                if (reader != null)
                {
                    // Closing the reader here also ends a query that was cut short by the 20-row
                    // limit.
                    reader.Close();
                }
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return groups;
        }
    }
}
