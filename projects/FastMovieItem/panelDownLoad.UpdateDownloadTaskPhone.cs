/*
 * Synchronises the local phone download list in MySQL with the task list held by a remote server
 * reached over .NET Remoting. One pass reads the server's list and walks it row by row. A local
 * task whose FileID matches gets its movie ID, level or torrent brought in line, and a task the
 * server has that is missing locally is inserted. Local tasks the server no longer lists are then
 * removed, in some cases together with their downloaded file. Afterwards movie levels are reset,
 * the download rules are reapplied, the phone list view is reloaded, and each step writes its
 * outcome or failure to text logs.
 */
namespace FastMovieItem
{
	using FastMovieItem.AppCode;
	using MySql.Data.MySqlClient;
	using System;
	using System.Data;
	using System.IO;
	using System.Windows.Forms;

	public partial class panelDownLoad : UserControl
	{
		#region 手机下载服务器更新 UpdateDownloadTaskPhone
		/// <summary>
		/// Runs one full sync pass and returns nothing. The flag bIsUpTaskRunPhone keeps passes
		/// from overlapping: it is set on entry and cleared at the normal end, at the 30-minute
		/// abort and in the outer catch. A call made while a pass is running returns at once and
		/// does nothing.
		/// </summary>
		private void UpdateDownloadTaskPhone()
		{
			// Every exception not handled further in is caught here, logged to panelDownLoad.log,
			// and the running flag is cleared so a later call can start a fresh pass.
			try
			{
				if (!bIsUpTaskRunPhone)
				{
					bIsUpTaskRunPhone = true;
					// Start time of the pass, taken as time of day, for the 30-minute limit
					// checked inside the loop.
					TimeSpan ts6 = new TimeSpan(DateTime.Now.TimeOfDay.Ticks);
					// Snapshot of the local task list, used only to look up rows by FileID in the
					// first loop. Changes written to the database during the loop do not appear
					// here, except the movieurl and movieid values copied back by hand further
					// down.
					DataTable dt = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, @"select MovieID,FileID,TaskJoinTime,MovieLevel,MovieUrl,RealName from downloadnew_m ").Tables[0];
					DataTable dtIDOpen = null;
					byte[] buffIDNew = null;
					DataTable dtIDNew = null;
					DataRow dr = null;
					#region --
					// Activator.GetObject only builds a proxy for the remote object at
					// tcpTaskPhone. No network traffic happens until a method is called on it.
					Obdeza.Remoting.Hello obj = (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpTaskPhone);
					// The server sends its task list as a serialized byte buffer.
					// MhPublic.GetBinaryUserData turns it back into a DataSet, and its first table
					// becomes the reference list for the whole pass.
					buffIDNew = obj.GetDownloadTaskNewFileIDdPhone();
					dtIDNew = MhPublic.GetBinaryUserData(buffIDNew).Tables[0];
					// Logs how many tasks the server holds before anything changes. This log sits
					// under the startup path, while the other logs use relative names resolved
					// against the current directory.
					StreamWriter streamWriter10 = File.AppendText(Application.StartupPath + @"\downloadtask.log");
					try
					{
						streamWriter10.WriteLine(DateTime.Now.ToString() + " " + dtIDNew.Rows.Count + "##手机更新前服务器的数据条数");
						streamWriter10.Flush();
						streamWriter10.Close();
					}
					finally
					{
						if (streamWriter10 != null)
						{
							streamWriter10.Dispose();
						}
					}
					string spath = "";
					string Newspath = "";
					// A zero pointer, passed as the last argument to every FTK_Torrent_OpenObj
					// call.
					IntPtr bo = new IntPtr();
					string password = pwd;
					// Native torrent handles. Zero means no handle, and they are reset to zero
					// after each close.
					uint iNewTorrent = 0;
					uint iTorrent = 0;
					// In-memory copy of childmovie_m, the table that maps a movie part to its
					// saved file. Rows are removed from it by hand whenever a file is deleted, so
					// later counts by movieid reflect those deletions within the same pass.
					DataTable dt_movie = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, "select * from childmovie_m").Tables[0];
					string fileid = "";
					string movieid = "";
					string newmovieid = "";
					string newfilepath = "";
					string strRealName = "";
					// Collects quoted, escaped movie IDs whose level changed, e.g. "'12','40',".
					// The trailing comma is trimmed before the list is used in an IN clause.
					string strClassLevels = "";
					// For each server task there are two paths. If the FileID exists locally, the
					// movie ID, level and join time are reconciled. If it does not, the full
					// record is fetched from the server and inserted.
					foreach (DataRow row in dtIDNew.Rows)
					{
						dr = row;
						TimeSpan ts5 = new TimeSpan(DateTime.Now.TimeOfDay.Ticks);
						// Duration makes the difference positive whichever time is later.
						TimeSpan ts7 = ts6.Subtract(ts5).Duration();
						// Once more than 30 minutes have passed, the pass stops before handling
						// this row. The remaining rows, the cleanup loop, level reset and list
						// reload are all skipped, and the flag is cleared so the next call starts
						// over.
						if (ts7.TotalMinutes > 30)
						{
							StreamWriter streamWriter7 = File.AppendText("downloadtask.log");
							try
							{
								streamWriter7.WriteLine(DateTime.Now.ToString() + "请检查你的线路和程序的版本是否一致1！");
								streamWriter7.Flush();
								streamWriter7.Close();
							}
							finally
							{
								if (streamWriter7 != null)
								{
									streamWriter7.Dispose();
								}
							}
							bIsUpTaskRunPhone = false;
							return;
						}
						fileid = dr["FileID"].ToString();
						// Looks the server's FileID up in the local snapshot. Only the first
						// match, arrRow[0], is used anywhere below.
						DataRow[] arrRow = dt.Select(string.Format("FileID='{0}'", fileid));
						if (arrRow.Length > 0)
						{
							// The same file is now filed under a different movie ID on the server.
							// The saved file is renamed, and the task and part rows are moved to
							// the server's ID.
							if (dr["MovieID"].ToString() != arrRow[0]["MovieID"].ToString())
							{
								movieid = dr["MovieID"].ToString();
								newmovieid = arrRow[0]["MovieID"].ToString();
								try
								{
									// Parts are matched by movieid and by partnumber. The code
									// compares partnumber with the task's realname padded on the
									// left to 80 characters, so a realname "abc" is compared as 77
									// spaces followed by "abc".
									DataRow[] tRow = dt_movie.Select("movieid='" + newmovieid + "' and partnumber='" + arrRow[0]["realname"].ToString().PadLeft(80) + "'");
									if (tRow.Length > 0)
									{
										spath = tRow[0]["savepath"].ToString();
										try
										{
											// A saved path with no drive marker ":\" is treated as
											// encrypted and decrypted first. If decryption throws,
											// the stored text is kept and File.Exists below
											// decides what happens.
											if (!spath.Contains(@":\"))
											{
												spath = Decrypt(spath, sKey, sLV);
											}
										}
										catch
										{
										}
										if (File.Exists(spath))
										{
											FileInfo oFileInfo = new FileInfo(spath);
											// The file name without its extension is itself
											// encrypted. It is decrypted, every occurrence of the
											// old movie ID is replaced with the server's ID, and
											// the result is encrypted again to form the new name
											// in the same folder.
											strRealName = oFileInfo.Name.Replace(oFileInfo.Extension, "");
											strRealName = Decrypt(strRealName, sKey, sLV);
											strRealName = strRealName.Replace(newmovieid, movieid);
											strRealName = Encrypt(strRealName, sKey, sLV);
											newfilepath = oFileInfo.DirectoryName + @"\" + strRealName + oFileInfo.Extension;
											// CopyTo throws if the target name already exists, and
											// the catch below then logs the error with no database
											// change. A failed delete of the old file is ignored,
											// which leaves both copies on disk.
											oFileInfo.CopyTo(newfilepath);
											try
											{
												oFileInfo.Delete();
											}
											catch { }
											// The new path is stored encrypted in both
											// downloadnew_m and childmovie_m. The in-memory
											// snapshot row is updated too, so later comparisons
											// for this row see the new values.
											newfilepath = Encrypt(newfilepath, sKey, sLV);
											arrRow[0]["movieurl"] = newfilepath;
											arrRow[0]["movieid"] = movieid;
											MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set movieid=?MovieID,movieurl=?MovieUrl where fileid=?FileID", new MySqlParameter("MovieID", movieid), new MySqlParameter("MovieUrl", newfilepath), new MySqlParameter("FileID", fileid));
											MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "update childmovie_m set movieid=?MovieID,savepath=?SavePath where ChildMovieID=?ChildMovieID", new MySqlParameter("MovieID", movieid), new MySqlParameter("SavePath", newfilepath), new MySqlParameter("ChildMovieID", tRow[0]["ChildMovieID"].ToString()));
											// The movie_m row of the old movie ID is deleted. The
											// two OperDB calls that follow are made with the
											// server's movie ID.
											MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie_m where movieid=?MovieID", new MySqlParameter("MovieID", newmovieid));
											OperDB.DownOKInToDBPhone(movieid);
											OperDB.DownloadPicByMovieIDPhone(movieid);
										}
									}
									else
									{
										// With no matching part row, only the task's movie ID is
										// changed and no file is touched. If a part row exists but
										// its file is missing, nothing is updated at all.
										MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set movieid=?MovieID where fileid=?FileID", new MySqlParameter("MovieID", movieid), new MySqlParameter("FileID", fileid));
									}
								}
								catch (Exception ex)
								{
									StreamWriter streamWriter8 = File.AppendText("panelDownLoad.log");
									try
									{
										streamWriter8.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " movieid1");
										streamWriter8.Flush();
										streamWriter8.Close();
									}
									finally
									{
										if (streamWriter8 != null)
										{
											streamWriter8.Dispose();
										}
									}
								}
							}
							// When the local level is not NetBarDownLevel, any server level
							// replaces it, isDelete is reset to 0 and the movie is queued for the
							// downloadext level reset. When the local level equals
							// NetBarDownLevel, only a server "A" replacing a local "G" is applied.
							if (arrRow[0]["MovieLevel"].ToString() != FastMovie.NetBarDownLevel.ToString())
							{
								if (dr["MovieLevel"].ToString() != arrRow[0]["MovieLevel"].ToString())
								{
									try
									{
										MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set MovieLevel=?MovieLevel,isDelete=0 where fileid=?FileID", new MySqlParameter("MovieLevel", dr["MovieLevel"].ToString()), new MySqlParameter("FileID", fileid));
									}
									catch
									{
									}
									// The Contains test on the collected string keeps an ID from
									// being queued twice. Empty movie IDs are never queued.
									if ((dr["MovieID"].ToString() != "") && (!strClassLevels.Contains(dr["MovieID"].ToString())))
									{
										// EscapeString is applied because these IDs are later
										// joined straight into the IN list of an update statement.
										strClassLevels = strClassLevels + "'" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(dr["MovieID"].ToString()) + "',";
									}
								}
							}
							else
							{
								if ((dr["MovieLevel"].ToString() == "A") && (arrRow[0]["MovieLevel"].ToString() == "G"))
								{
									try
									{
										MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set MovieLevel='A' where fileid=?FileID", new MySqlParameter("FileID", fileid));
									}
									catch
									{
									}
								}
							}
							// A differing join time means the server task changed. The full server
							// record and the local torrent are loaded so the task can be refreshed
							// and, if needed, its file replaced.
							if (dr["TaskJoinTime"].ToString() != arrRow[0]["TaskJoinTime"].ToString())
							{
								#region --
								try
								{
									buffIDNew = obj.RefreshDownloadNewdPhone(fileid);
									dtIDOpen = MhPublic.GetBinaryUserData(buffIDNew).Tables[0];
									// The stored local torrent, compared below against the
									// server's torrent.
									DataRow torrRow = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataRow(connectionString, @"select MovieID,Torrent,FileID,TaskJoinTime,MovieLevel,RealName from downloadnew_m where fileid=?FileID", new MySqlParameter("FileID", fileid));
									byte[] tb = dtIDOpen.Rows[0]["Torrent"] as byte[];
									byte[] tb1 = torrRow["Torrent"] as byte[];
									Newspath = "";
									MySqlParameter[] parameters = new MySqlParameter[4]{
																						   new MySqlParameter("Torrent", MySql.Data.MySqlClient.MySqlDbType.Blob),
																						   new MySqlParameter("TaskJoinTime", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																						   new MySqlParameter("FileUrl", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																						   new MySqlParameter("FileID", MySql.Data.MySqlClient.MySqlDbType.VarChar)
																					   };
									parameters[0].Value = tb;
									// The join time is normalised to "yyyy-MM-dd HH:mm:ss". A
									// value Convert.ToDateTime cannot parse throws, and the catch
									// below then skips the update for this row.
									parameters[1].Value = Convert.ToDateTime(dr["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
									parameters[2].Value = dtIDOpen.Rows[0]["FileUrl"].ToString();
									parameters[3].Value = fileid;
									// Default statement: refresh the torrent, source URL and join
									// time only. It is replaced by a fuller reset when the
									// existing file turns out not to match the new torrent.
									Newspath = "update downloadnew_m set Torrent=?Torrent,MovieFromUrl=?FileUrl, TaskJoinTime=?TaskJoinTime where FileID=?FileID";
									if (tb != null)
									{
										if (tb1 != null)
										{
											// File contents are only checked when the two torrent
											// blobs differ in length. Two torrents of equal length
											// are treated as the same, and just the default update
											// runs.
											if (tb.Length != tb1.Length)
											{
												DataRow[] tRow = dt_movie.Select("movieid='" + torrRow["movieid"].ToString() + "' and partnumber='" + torrRow["realname"].ToString().PadLeft(80) + "'");
												if (tRow.Length > 0)
												{
													string spathsss = tRow[0]["savepath"].ToString();
													try
													{
														if (!spathsss.Contains(@":\"))
														{
															spathsss = Decrypt(spathsss, sKey, sLV);
														}
													}
													catch
													{
													}
													if (File.Exists(spathsss))
													{
														// Both torrents are opened with the password. If
														// either handle comes back 0, no comparison is made
														// and only the default update runs.
														iNewTorrent = FTKernelAPI.FTK_Torrent_OpenObj(tb, tb.Length, 0, password, false, false, bo);
														iTorrent = FTKernelAPI.FTK_Torrent_OpenObj(tb1, tb1.Length, 0, password, false, false, bo);
														if (iTorrent != 0)
														{
															if (iNewTorrent != 0)
															{
																// SHA1IsEqual is asked whether the saved file still
																// fits the new torrent given the old one. When it
																// does not, the downloader is closed, the file is
																// deleted, the task is reset to State 0 with an
																// empty movieurl and ifpause 7, and its part row is
																// removed.
																if (!MhPublic.SHA1IsEqual(iNewTorrent, iTorrent, spathsss))
																{
																	StreamWriter streamWriter3 = File.AppendText("fugai.log");
																	try
																	{
																		streamWriter3.WriteLine(DateTime.Now.ToString() + " " + spathsss + " 需要覆盖1");
																		streamWriter3.Flush();
																		streamWriter3.Close();
																	}
																	finally
																	{
																		if (streamWriter3 != null)
																		{
																			streamWriter3.Dispose();
																		}
																	}
																	try
																	{
																		// Errors from closing the downloader are ignored so
																		// the file delete is still tried. If File.Delete
																		// throws, the catch below runs and the reset update
																		// is never executed.
																		this.OnCloseDownloaderDelPhone(torrRow["movieid"].ToString());
																	}
																	catch
																	{
																	}
																	File.Delete(spathsss);
																	Newspath = "update downloadnew_m set State='0',movieurl='',ifpause='7',TaskJoinTime=?TaskJoinTime,Torrent=?Torrent,MovieFromUrl=?FileUrl where FileID=?FileID";
																	MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "delete from childmovie_m where childmovieid=?ChildMovieID", new MySqlParameter("ChildMovieID", tRow[0]["childmovieid"].ToString()));
																	// Removing the row from the in-memory copy lets the
																	// next line see whether this movie still has any
																	// parts left. If it has none, its movie_m row is
																	// deleted.
																	dt_movie.Rows.Remove(tRow[0]);
																	if (dt_movie.Select("movieid='" + torrRow["movieid"].ToString() + "'").Length == 0)
																	{
																		StreamWriter streamWriter1 = File.AppendText("fugai.log");
																		try
																		{
																			streamWriter1.WriteLine(DateTime.Now.ToString() + " " + spathsss + " 删除资料1");
																			streamWriter1.Flush();
																			streamWriter1.Close();
																		}
																		finally
																		{
																			if (streamWriter1 != null)
																			{
																				streamWriter1.Dispose();
																			}
																		}
																		MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie_m where movieid=?MovieID", new MySqlParameter("MovieID", torrRow["movieid"].ToString()));
																	}
																}
																else
																{
																	StreamWriter streamWriter15 = File.AppendText("fugai.log");
																	try
																	{
																		streamWriter15.WriteLine(DateTime.Now.ToString() + " " + spathsss + " 不需要覆盖1");
																		streamWriter15.Flush();
																		streamWriter15.Close();
																	}
																	finally
																	{
																		if (streamWriter15 != null)
																		{
																			streamWriter15.Dispose();
																		}
																	}
																}
																// Handles are closed and zeroed only after both
																// opened; this happens for either comparison result.
																FTKernelAPI.FTK_Torrent_Close(iNewTorrent);
																FTKernelAPI.FTK_Torrent_Close(iTorrent);
																iTorrent = 0;
																iNewTorrent = 0;
															}
														}
													}
													else
													{
														StreamWriter streamWriter2 = File.AppendText("fugai.log");
														try
														{
															streamWriter2.WriteLine(DateTime.Now.ToString() + " " + spathsss + " 不存在1");
															streamWriter2.Flush();
															streamWriter2.Close();
														}
														finally
														{
															if (streamWriter2 != null)
															{
																streamWriter2.Dispose();
															}
														}
													}
												}
											}
										}
									}
									// Runs whichever statement was chosen above. Both use the same
									// four parameters, so swapping the text needs no other change.
									MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, Newspath, parameters);
								}
								catch (Exception ex)
								{
									StreamWriter streamWriter9 = File.AppendText("panelDownLoad.cs.log");
									try
									{
										streamWriter9.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "更正下载列表出错1");
										streamWriter9.Flush();
										streamWriter9.Close();
									}
									finally
									{
										if (streamWriter9 != null)
										{
											streamWriter9.Dispose();
										}
									}
								}
								#endregion
							}
						}
						else
						{
							#region --
							try
							{
								// FileID unknown locally: the full task record is fetched from the
								// server and inserted with State '0'. Insert errors are logged
								// with the FileID, while fetch or parse errors go to the outer
								// catch.
								buffIDNew = obj.GetDownloadTaskNewdPhone(fileid);
								dtIDOpen = MhPublic.GetBinaryUserData(buffIDNew).Tables[0];
								byte[] tor = dtIDOpen.Rows[0]["Torrent"] as byte[];
								MySqlParameter[] parameters = new MySqlParameter[]{
																					  new MySqlParameter("MovieID", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																					  new MySqlParameter("MovieName", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																					  new MySqlParameter("MovieClassID", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																					  new MySqlParameter("Torrent", MySql.Data.MySqlClient.MySqlDbType.Blob),
																					  new MySqlParameter("TaskJoinTime", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																					  new MySqlParameter("FileID", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																					  new MySqlParameter("FileUrl", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																					  new MySqlParameter("RealName", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																					  new MySqlParameter("FileType", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																					  new MySqlParameter("MovieLevel", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																					  new MySqlParameter("MovieAge", MySql.Data.MySqlClient.MySqlDbType.Int16),
																					  new MySqlParameter("MoviePlayer", MySql.Data.MySqlClient.MySqlDbType.VarChar),
																					  new MySqlParameter("MovieAreaID", MySql.Data.MySqlClient.MySqlDbType.Int16)
																				  };
								parameters[0].Value = dtIDOpen.Rows[0]["MovieID"].ToString().Trim();
								parameters[1].Value = dtIDOpen.Rows[0]["MovieName"].ToString().Trim();
								parameters[2].Value = dtIDOpen.Rows[0]["MovieClassID"].ToString().Trim();
								parameters[3].Value = tor;
								parameters[4].Value = Convert.ToDateTime(dtIDOpen.Rows[0]["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
								parameters[5].Value = dtIDOpen.Rows[0]["FileID"].ToString().Trim();
								parameters[6].Value = dtIDOpen.Rows[0]["FileUrl"].ToString().Trim();
								parameters[7].Value = dtIDOpen.Rows[0]["RealName"].ToString().Trim();
								parameters[8].Value = dtIDOpen.Rows[0]["FileType"].ToString().Trim();
								parameters[9].Value = dtIDOpen.Rows[0]["MovieLevel"].ToString().Trim();
								parameters[10].Value = dtIDOpen.Rows[0]["MovieAge"].ToString().Trim();
								parameters[11].Value = dtIDOpen.Rows[0]["MoviePlayer"].ToString().Trim();
								parameters[12].Value = dtIDOpen.Rows[0]["MovieAreaID"].ToString().Trim();
								try
								{
									MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "insert into downloadnew_m(MovieID,MovieName,MovieClassID,Torrent,State,TaskJoinTime,FileID,MovieFromUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID) values(?MovieID,?MovieName,?MovieClassID,?Torrent,'0',?TaskJoinTime,?FileID,?FileUrl,?RealName,?FileType,?MovieLevel,?MovieAge,?MoviePlayer,?MovieAreaID)", parameters);
								}
								catch (Exception ex)
								{
									StreamWriter streamWriter18 = File.AppendText("panelDownLoad.log");
									try
									{
										streamWriter18.WriteLine(DateTime.Now.ToString() + "  " + parameters[5].Value.ToString() + "  " + ex.Message + "weffw2342fsadfasdfdf3ssd");
										streamWriter18.Flush();
										streamWriter18.Close();
									}
									finally
									{
										if (streamWriter18 != null)
										{
											streamWriter18.Dispose();
										}
									}
								}
							}
							catch (Exception ex)
							{
								StreamWriter streamWriter11 = File.AppendText("panelDownLoad.log");
								try
								{
									streamWriter11.WriteLine(DateTime.Now.ToString() + "      " + ex.Message + "追加下载列表出错1");
									streamWriter11.Flush();
									streamWriter11.Close();
								}
								finally
								{
									if (streamWriter11 != null)
									{
										streamWriter11.Dispose();
									}
								}
							}
							#endregion
						}
					}
					// Reloaded after the loop so the cleanup below sees the inserts and updates
					// just made. This dt is also the one passed to SetIfpause unless it is
					// reloaded again further down.
					dt = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, "select MovieClassid,MovieAreaID, FileID,MovieID,State,Ifpause from downloadnew_m ").Tables[0];//再次获取的是为保存的数据.
					// Cleanup runs only when the local list is longer than the server list and the
					// server list is not empty, so an empty server reply never clears local tasks.
					// For example, 120 local and 118 server rows trigger it, but 118 and 118 do
					// not, even if the FileIDs differ.
					if ((dt.Rows.Count > dtIDNew.Rows.Count) && (dtIDNew.Rows.Count > 0))
					{
						// Torrents of local tasks with movieclassid '11' and movieareaid '1', the
						// only class whose files may be deleted during cleanup.
						DataTable tempdt = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, "select MovieID,RealName,Torrent, FileID from downloadnew_m where movieclassid='11' and movieareaid='1' ").Tables[0];
						foreach (DataRow row in dt.Rows)
						{
							dr = row;
							try
							{
								fileid = dr["FileID"].ToString();
								#region --
								DataRow[] dataRowArray2 = dtIDNew.Select("FileID='" + fileid + "'");
								// The local task is missing from the server list, so its row is
								// deleted at the end of this block.
								if (dataRowArray2.Length <= 0)
								{
									try
									{
										// For class 11 in area 1, the server may still list the
										// same movie under another FileID. In that case the saved
										// file is deleted if it matches this task's torrent, along
										// with its part row and, once no parts remain, its movie_m
										// row.
										if (dr["movieclassid"].ToString() == "11" && dr["movieareaid"].ToString() == "1")
										{
											DataRow[] drss = tempdt.Select("fileid='" + fileid + "'");
											if (drss.Length > 0)
											{
												if (dtIDNew.Select("movieid='" + drss[0]["movieid"].ToString() + "'").Length > 0)
												{
													DataRow[] tRow = dt_movie.Select("movieid='" + drss[0]["movieid"].ToString() + "' and partnumber='" + drss[0]["realname"].ToString().PadLeft(80) + "'");
													if (tRow.Length > 0)
													{
														spath = tRow[0]["savepath"].ToString();
														try
														{
															if (!spath.Contains(@":\"))
															{
																spath = Decrypt(spath, sKey, sLV);
															}
														}
														catch
														{
														}
														if (File.Exists(spath))
														{
															byte[] tb1 = drss[0]["torrent"] as byte[];
															if (tb1 != null)
															{
																if (tb1.Length > 0)
																{
																	iTorrent = FTKernelAPI.FTK_Torrent_OpenObj(tb1, tb1.Length, 0, password, false, false, bo);
																	if (iTorrent != 0)
																	{
																		// The test here is the reverse of the refresh path
																		// above: a file that matches the old torrent is the
																		// one deleted.
																		if (MhPublic.SHA1IsEqual(iTorrent, spath))
																		{
																			StreamWriter streamWriter = File.AppendText("fugai.log");
																			try
																			{
																				streamWriter.WriteLine(DateTime.Now.ToString() + " " + spath + " 需要删除1");
																				streamWriter.Flush();
																				streamWriter.Close();
																			}
																			finally
																			{
																				if (streamWriter != null)
																				{
																					streamWriter.Dispose();
																				}
																			}
																			try
																			{
																				this.OnCloseDownloaderDelPhone(dr["movieid"].ToString());
																			}
																			catch
																			{
																			}
																			File.Delete(spath);
																			MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "delete from childmovie_m where childmovieid=?ChildMovieID", new MySqlParameter("ChildMovieID", tRow[0]["childmovieid"].ToString()));
																			dt_movie.Rows.Remove(tRow[0]);
																			if (dt_movie.Select("movieid='" + drss[0]["movieid"].ToString() + "'").Length == 0)
																			{
																				StreamWriter streamWriter2 = File.AppendText("fugai.log");
																				try
																				{
																					streamWriter2.WriteLine(DateTime.Now.ToString() + " " + spath + " 删除资料1");
																					streamWriter2.Flush();
																					streamWriter2.Close();
																				}
																				finally
																				{
																					if (streamWriter2 != null)
																					{
																						streamWriter2.Dispose();
																					}
																				}
																				MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie_m where movieid=?MovieID", new MySqlParameter("MovieID", drss[0]["movieid"].ToString()));
																			}
																		}
																		FTKernelAPI.FTK_Torrent_Close(iTorrent);
																		iTorrent = 0;
																	}
																}
																else
																{
																	// A task whose stored torrent is empty or null skips
																	// the row delete below, so it stays in
																	// downloadnew_m.
																	continue;
																}
															}
															else
															{
																continue;
															}
														}
														else
														{
															StreamWriter streamWriter3 = File.AppendText("fugai.log");
															try
															{
																streamWriter3.WriteLine(DateTime.Now.ToString() + " " + spath + " 不存在1");
																streamWriter3.Flush();
																streamWriter3.Close();
															}
															finally
															{
																if (streamWriter3 != null)
																{
																	streamWriter3.Dispose();
																}
															}
														}
													}
												}
											}
										}
										// Every other missing task row is deleted, whether or not
										// a file was removed.
										MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "delete from downloadnew_m where fileid=?FileID", new MySqlParameter("FileID", fileid));
									}
									catch (Exception ex)
									{
										StreamWriter streamWriter8 = File.AppendText("panelDownLoad.cs.log");
										try
										{
											streamWriter8.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " dfdfdsfdsfsdf");
											streamWriter8.Flush();
											streamWriter8.Close();
										}
										finally
										{
											if (streamWriter8 != null)
											{
												streamWriter8.Dispose();
											}
										}
									}
								}
								#endregion
							}
							catch (Exception ex)
							{
								StreamWriter streamWriter13 = File.AppendText("panelDownLoad.cs.log");
								try
								{
									streamWriter13.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " dfdfdsfdsfsdf");
									streamWriter13.Flush();
									streamWriter13.Close();
								}
								finally
								{
									if (streamWriter13 != null)
									{
										streamWriter13.Dispose();
									}
								}
							}
						}
					}
					// Invoke runs the delegate on the thread that owns this control. The balloon
					// is shown after every pass that gets this far, even when nothing changed.
					Invoke((MethodInvoker)delegate { _frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "更新下载列表成功!", ToolTipIcon.Info); });
					dtIDNew.Dispose();
					// dtIDOpen is non-null once any full server record was fetched in the first
					// loop, even if a later step failed. Either that or a queued level change
					// triggers the level reset and rule refresh; otherwise only "no data to
					// update" is logged.
					if ((dtIDOpen != null) || (strClassLevels != ""))
					{
						#region 更新电影等级
						try
						{
							if (strClassLevels != "")
							{
								if (strClassLevels.EndsWith(","))
								{
									strClassLevels = strClassLevels.TrimEnd(',');
								}
								// Resets movielevel to 0 in downloadext for every queued movie. A
								// failure here is ignored, and the rule refresh below still runs.
								MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "update downloadext set movielevel=0 where movieid in (" + strClassLevels.ToString() + ")");
							}
						}
						catch
						{
						}
						try
						{
							MhPublic.Rule_UpTo_downloadextPhone(false);
						}
						catch (Exception ex)
						{
							StreamWriter streamWriter11 = File.AppendText("panelDownLoad.log");
							try
							{
								streamWriter11.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "weffw2sdfsdffdf3ssd");
								streamWriter11.Flush();
								streamWriter11.Close();
							}
							finally
							{
								if (streamWriter11 != null)
								{
									streamWriter11.Dispose();
								}
							}
						}
						#endregion
						try
						{
							// Reloads the task list to log the local row count after the pass. The
							// dt given to SetIfpause is then this narrower table, not the one
							// loaded after the first loop.
							dt = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, "select  MovieClassid,MovieID,State from downloadnew_m ").Tables[0];//再次获取的是为保存的数据.
							StreamWriter streamWriter12 = File.AppendText(Application.StartupPath + @"\downloadtask.log");
							try
							{
								streamWriter12.WriteLine(DateTime.Now.ToString() + " " + dt.Rows.Count + "##手机更新后网吧的数据条数");
								streamWriter12.Flush();
								streamWriter12.Close();
							}
							finally
							{
								if (streamWriter12 != null)
								{
									streamWriter12.Dispose();
								}
							}
							if (dtIDOpen != null)
							{
								dtIDOpen.Dispose();
							}
						}
						catch (Exception ex)
						{
							StreamWriter streamWriter14 = File.AppendText("panelDownLoad.log");
							try
							{
								streamWriter14.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "weffw23sdfsdfdfdf3ssd");
								streamWriter14.Flush();
								streamWriter14.Close();
							}
							finally
							{
								if (streamWriter14 != null)
								{
									streamWriter14.Dispose();
								}
							}
						}
					}
					else
					{
						StreamWriter streamWriter13 = File.AppendText(Application.StartupPath + @"\downloadtask.log");
						try
						{
							streamWriter13.WriteLine(DateTime.Now.ToString() + " " + "没有要更新的数据1");
							streamWriter13.Flush();
							streamWriter13.Close();
						}
						finally
						{
							if (streamWriter13 != null)
							{
								streamWriter13.Dispose();
							}
						}
					}
					// Only when bIsUsePhone is set are the part list and task list passed to
					// SetIfpause and the phone list view reloaded on the UI thread.
					if (bIsUsePhone)
					{
						SetIfpause(dt_movie, dt, false);
						try
						{
							Invoke((MethodInvoker)delegate { this.ReLoadListViewPhone(true); });
						}
						catch (Exception ex)
						{
							StreamWriter streamWriter16 = File.AppendText("panelDownLoad.log");
							try
							{
								streamWriter16.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "weffw23dfdf3ssd");
								streamWriter16.Flush();
								streamWriter16.Close();
							}
							finally
							{
								if (streamWriter16 != null)
								{
									streamWriter16.Dispose();
								}
							}
						}
					}
					// Clears the running flag and drops the proxy reference at the end of a pass
					// that finished normally.
					bIsUpTaskRunPhone = false;
					obj = null;
					#endregion
				}
			}
			catch (Exception ex)
			{
				StreamWriter streamWriter17 = File.AppendText("panelDownLoad.log");
				try
				{
					streamWriter17.WriteLine(DateTime.Now.ToString() + "      " + ex.Message + "weffw234fdfdfsdfdf3ssd");
					streamWriter17.Flush();
					streamWriter17.Close();
				}
				finally
				{
					if (streamWriter17 != null)
					{
						streamWriter17.Dispose();
					}
				}
				bIsUpTaskRunPhone = false;
				// The exception message is checked for the out-of-memory type name, and in that
				// case the whole application exits after logging.
				if (ex.Message.Contains("System.OutOfMemoryException"))
				{
					Application.Exit();
				}
			}
		}
		#endregion
	}
}
