// The tournament: the torneo scene against the server stand-in with groups A and B filled beforehand, then the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TorneoTests : GameTest
{
	/// <summary>
	/// Device id the tests use for the local player: Torneo stores it as MY_UNIQUE_IDENTIFIER, so
	/// the rows carrying dev-me count as the player's own.
	/// </summary>
	const string Me = "dev-me";

	/// <summary>
	/// Fields go as alternating name and value pairs, e.g. "mytable", table.
	/// </summary>
	static string Call(string endpoint, params string[] fields) => Post("http://www.tournament-server.example/showjumpingtwo/" + endpoint, fields);

	/// <summary>
	/// One string per row, with fields split by colons; empty lines are dropped, so a trailing
	/// newline adds no row.
	/// </summary>
	static string[] Rows(string table) =>
		Call("get_complete_book_table_list.php", "mytable", table).Split('\n', StringSplitOptions.RemoveEmptyEntries);

	/// <summary>
	/// Matches a row whose first field is the key (a race code such as "14") or any inner field (a
	/// unique id such as dev-me); the first match wins, and First throws if none matches.
	/// </summary>
	static string Row(string table, string key) => Rows(table).First(r => r.StartsWith(key + ":") || r.Contains(":" + key + ":"));

	/// <summary>
	/// The tests compare this text with "0", "6" after the quarter round closes, and "7" after the
	/// final closes.
	/// </summary>
	static string State() => Call("get_main_torneo_active_code.php", "mytable", "torneo_main_controller");

	static void SetState(int code) =>
		Call("set_main_torneo_controller_state_code.php", "mytable", "torneo_main_controller", "torneo_active_code", code.ToString());

	/// <summary>
	/// Player rows read back as position:name:country:points:occupata:unique_id:free1:free2:group
	/// code, e.g. "1:Me:IT:0:1:dev-me:NULL:0:1"; the tests read field 3 as points and field 7 as
	/// the completed flag.
	/// </summary>
	static void Book(string table, int code, string name, string country, string id) =>
		Call("prenotate_eliminatorie.php", "mytable", table, "name", name, "country", country, "points", "0", "occupata", "1",
			"unique_id", id, "free1", "NULL", "free2", "0", "playergroupcode", code.ToString());

	// What a player's device writes to its booking row: the points so far and whether the round is completed.
	static void Points(string group, string id, int points, int completed) =>
		Call("updateTorneoDATA_bookingTable.php", "mytablea", group == "A" ? "torneo_a_players" : group == "Q" ? "torneo_quarter_players" : "torneo_final_players",
			"mytableb", "torneo_b_players", "group", group, "unique_id", id, "score", points.ToString(), "completed", completed.ToString());

	/// <summary>
	/// Group Q writes to torneo_quater_races, spelled so, and any other group to
	/// torneo_final_races; position 1 lands in field 10 of the race row and position 2 in field 11,
	/// as the final test's "score:30" tail shows.
	/// </summary>
	static void Result(string group, string race, int position, int score) =>
		Call("update_result_elimination_race.php", "mytablea", group == "Q" ? "torneo_quater_races" : "torneo_final_races", "mytableb", "torneo_b_races",
			"group", group, "racecode", race, "playerposition", position.ToString(), "score", score.ToString());

	// Groups A and B as the group stage leaves them: each player's total as points (lower wins), round completed.
	static void Groups()
	{
		// Each entry is group, name, country, id and points; Me (95) and Bruno (101) lead A, Gina
		// (98) and Dario (99) lead B.
		string[][] players =
		{
			new[] { "A", "Me", "IT", Me, "95" }, new[] { "A", "Anna", "FR", "dev-anna", "120" },
			new[] { "A", "Bruno", "DE", "dev-bruno", "101" }, new[] { "A", "Carla", "ES", "dev-carla", "140" },
			new[] { "B", "Dario", "GB", "dev-dario", "99" }, new[] { "B", "Elena", "US", "dev-elena", "130" },
			new[] { "B", "Franco", "BR", "dev-franco", "110" }, new[] { "B", "Gina", "JP", "dev-gina", "98" },
		};
		for (int i = 0; i < players.Length; i++)
		{
			string[] p = players[i];
			// i % 4 + 1 numbers the players 1 to 4 within each group, because A fills i 0–3 and B
			// fills i 4–7; Gina at i = 7 gets code 4.
			Book(p[0] == "A" ? "torneo_a_players" : "torneo_b_players", i % 4 + 1, p[1], p[2], p[3]);
			Points(p[0], p[3], int.Parse(p[4]), 1);
		}
	}

	void Torneo()
	{
		PlayerPrefs.SetString("MY_UNIQUE_IDENTIFIER", Me);
		PlayerPrefs.SetInt("dontShowGamePlayInfo", 1);
		// a tournament race rides the course last chosen in the menu: a short one
		BBStaticVariable.currentLevelCourse = 1;
		// Opening the scene books the next round, and the opening test reads those rows right
		// after; the one-second wait lets the scene run first.
		Host.LoadScene("torneo");
		Run("wait 1");
	}

	// The quarter round as its four players left it: Me and Gina the best two.
	static void QuarterDone()
	{
		// Lowest points win, so Me (78) and Gina (121) beat Bruno (129) and Dario (133).
		string[][] players = { new[] { "Me", "IT", Me, "78" }, new[] { "Bruno", "DE", "dev-bruno", "129" },
			new[] { "Gina", "JP", "dev-gina", "121" }, new[] { "Dario", "GB", "dev-dario", "133" } };
		for (int i = 0; i < 4; i++)
		{
			Book("torneo_quarter_players", i + 1, players[i][0], players[i][1], players[i][2]);
			Points("Q", players[i][2], int.Parse(players[i][3]), 1);
		}
		// Sets the code that checkIsQuarterRacesIsDone sets once all four quarter players have
		// completed.
		SetState(6);
	}

	// A race from the start window to the finish of course 1; whether the ride is recorded is checked on the way.
	void Ride(bool recorded)
	{
		Run("wait 6", "click ButtonSTART_RACE", "key 3", "axis Vertical 1", "wait 3");
		// Checked mid-ride: tournament races are expected not to be recorded and ordinary races to
		// be recorded.
		Assert.Equal(recorded, Get<BBRecordingSystem>("RecordingSystem").recorData);
		Run("wait 7", "axis Vertical 0");
		Assert.StartsWith("Good RACE", Text("LabelMESSAGE_HIDE"));
	}

	/// <summary>
	/// The score is the message's third line; a non-numeric line throws FormatException.
	/// </summary>
	static int Score() => int.Parse(Text("LabelMESSAGE_HIDE").Split('\n')[2]);

	// What the race's end does for a tournament race (stopRace starts setTorneoDATA with the score).
	void Finish(string group, string race, int score)
	{
		BBStaticVariableTorneo.isATorneoRace = true;
		BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = group;
		BBStaticVariableTorneo.currentPlayingEliminationRaceCode = race;
		// Places the player at position 1 of the race, so the score lands in field 10 of the race
		// row.
		PlayerPrefs.SetString("MyEliminationRacesCode_" + race + "_POS", "1");
		Run("message GameController setTorneoDATA " + score, "wait 0.1");
	}

	static bool Enabled(string button) => Get<UIButton>(button).isEnabled;

	[Fact]
	public void Opening_books_the_best_two_of_each_group_and_the_six_races()
	{
		Groups();
		Torneo();
		Assert.Equal("torneo", Host.SceneName);
		// The order is A first, A second, B first, B second, so the rows are Me 95, Bruno 101,
		// Gina 98, Dario 99.
		Assert.Equal(new[] { "1:Me:IT:0:1:dev-me:NULL:0:1", "2:Bruno:DE:0:1:dev-bruno:NULL:0:2", "3:Gina:JP:0:1:dev-gina:NULL:0:3",
			"4:Dario:GB:0:1:dev-dario:NULL:0:4" }, Rows("torneo_quarter_players"));
		string[] races = Rows("torneo_quater_races");
		// The six race codes pair the four positions once each; races[1] is 13, Me against Gina.
		Assert.Equal(new[] { "12", "13", "14", "23", "24", "34" }, races.Select(r => r.Split(':')[0]));
		Assert.Equal("13:1:3:Me:Gina:IT:JP:dev-me:dev-gina:0:0:0", races[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("isTorneoOPEN"));

		Run("activate GROUP_LIST", "wait 0.2");
		Assert.Equal(new[] { "Me", "Bruno", "Gina", "Dario" }, Enumerable.Range(1, 4).Select(n => Text("LabelPlayerName_Q_LIST_" + n)));
		Assert.Equal("0", Text("label_Points_code_Q_LIST_1"));
		Assert.Equal("JP", Get<UITexture>("Texture_code_country_Q_LIST_3").mainTexture.name);
		// White marks a player whose quarter round is not completed; field 7 of every new row is
		// 0.
		Assert.Equal(Color.white, Get<UISprite>("Sprite_code_raceDone_Q_LIST_1").color);

		// the list request failing leaves the list as it was
		ServerDown();
		// Reopening the list is what triggers a fresh request, and that request now fails.
		Run("deactivate GROUP_LIST", "activate GROUP_LIST", "wait 0.2");
		Assert.Equal("Me", Text("LabelPlayerName_Q_LIST_1"));
		Assert.DoesNotContain(Host.Log, line => line.Contains("Exception:"));
	}

	[Fact]
	public void The_races_tab_shows_results_and_winners_and_enables_only_the_players_races()
	{
		Groups();
		Torneo();
		Result("Q", "12", 2, 44);
		Result("Q", "23", 1, 40);
		Result("Q", "23", 2, 35);
		Result("Q", "34", 1, 50);
		Result("Q", "34", 2, 50);
		Run("activate GROUP_RACES", "wait 0.2");
		string[] mine = { "BUTTON_PLAY_RACE_1_Q_1", "BUTTON_PLAY_RACE_2_Q_1", "BUTTON_PLAY_RACE_3_Q_1" };
		// Race buttons 1–6 map to codes 12, 13, 14, 23, 24, 34, and Me holds side 1 of the first
		// three, so exactly those three of the twelve buttons are enabled.
		foreach (int r in Enumerable.Range(1, 6))
			foreach (int p in new[] { 1, 2 })
			{
				string button = "BUTTON_PLAY_RACE_" + r + "_Q_" + p;
				Assert.True(mine.Contains(button) == Enabled(button), button);
			}
		Assert.Equal("Me(0)", Text("LabelPlayerForRaces_1_Q_1"));
		Assert.Equal(Color.yellow, Get<UILabel>("LabelPlayerForRaces_1_Q_1").color);
		Assert.Equal("Bruno(44)", Text("LabelPlayerForRaces_1_Q_2"));
		// Green marks a side that has posted a result; Bruno's 44 in race 12 is posted, and Me's
		// side is not.
		Assert.Equal(Color.green, Get<UISprite>("SpritePlayerForRacesDONE_1_Q_2").color);
		// Race 12 has only one side posted, so it has no winner yet; in race 23 Gina's 35 beats
		// Bruno's 40 because lower wins; race 34 ties at 50 and shows DRAW.
		Assert.Equal("", Text("LabelPlayerForRaces_winner_1_Q_race_1"));
		Assert.Equal("Gina", Text("LabelPlayerForRaces_winner_4_Q_race_1"));
		Assert.Equal("DRAW", Text("LabelPlayerForRaces_winner_6_Q_race_1"));

		// the tournament closed: the race button does nothing
		SetState(7);
		Torneo();
		Run("activate GROUP_RACES", "wait 0.2", "click BUTTON_PLAY_RACE_2_Q_1", "wait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("isTorneoOPEN"));
		Assert.Equal("torneo", Host.SceneName);
		Assert.False(BBStaticVariableTorneo.isATorneoRace);
	}

	[Fact]
	public void GetFirstSecond_ranks_by_lowest_points_keeping_booking_order_on_ties()
	{
		string[] a = { "1:Me:IT:95:1:m:NULL:1:1", "2:Anna:FR:120:1:a:NULL:1:2", "3:Bruno:DE:101:1:b:NULL:1:3", "4:Carla:ES:95:1:c:NULL:1:4" };
		string[] b = { "", "1:Dario:GB:99:1:d:NULL:1:1", "2:Gina:JP:98:1:g:NULL:1:2" };
		// In A, Me and Carla tie at 95; Me, booked first, comes out first with "1" and Carla
		// second with "4". B's leading empty row is skipped.
		BBStaticVariableTorneo.getFirstSecond(out string firstA, out string firstB, out string secondA, out string secondB, a, b);
		Assert.Equal(new[] { "1", "4", "3", "2" }, new[] { firstA, secondA, firstB, secondB });
		// A list holding only an empty row yields "0" for both places.
		BBStaticVariableTorneo.getFirstSecond(out string first, out string second, new[] { "" });
		Assert.Equal(new[] { "0", "0" }, new[] { first, second });
	}

	[Fact]
	public void A_tournament_race_posts_its_result_and_the_last_quarter_race_closes_the_round()
	{
		Groups();
		Torneo();
		// the other three have run all their races, the player races 12 and 13
		Result("Q", "12", 1, 30);
		Result("Q", "12", 2, 44);
		Result("Q", "13", 1, 31);
		Result("Q", "13", 2, 36);
		Result("Q", "14", 2, 42);
		foreach (string race in new[] { "23", "24", "34" })
		{
			Result("Q", race, 1, 40);
			Result("Q", race, 2, 45);
		}
		Points("Q", "dev-bruno", 129, 1);
		Points("Q", "dev-gina", 121, 1);
		Points("Q", "dev-dario", 133, 1);

		// Button 3 is race 14, Me at position 1 against Dario, whose 42 is already posted.
		Run("activate GROUP_RACES", "wait 0.2", "click BUTTON_PLAY_RACE_3_Q_1", "wait 0.5");
		// Course 1, set in Torneo, is the village scene.
		Assert.Equal("village", Host.SceneName);
		Assert.True(Active("LabelISTournamentRACE"));
		Ride(false);
		int score = Score();
		Assert.Equal(score.ToString(), Row("torneo_quater_races", "14").Split(':')[10]);
		string[] me = Row("torneo_quarter_players", Me).Split(':');
		// 61 is Me's 30 in race 12 plus 31 in race 13, so the new total adds this race's score.
		Assert.Equal((61 + score).ToString(), me[3]);
		Assert.Equal("1", me[7]);
		// This was the last quarter race, and the other three players had already completed, so
		// the round closes.
		Assert.Equal("6", State());
	}

	[Fact]
	public void After_a_tournament_race_a_course_chosen_in_the_menu_is_an_ordinary_race()
	{
		Groups();
		Torneo();
		PlayerPrefs.SetString("PlayerNickName", "Me");
		Run("activate GROUP_RACES", "wait 0.2", "click BUTTON_PLAY_RACE_1_Q_1", "wait 0.5");
		Assert.True(BBStaticVariableTorneo.isATorneoRace);
		// Choosing a level from the menu after the tournament race was opened must clear the
		// tournament flag.
		Run("click ButtonGO_TO_MENU", "wait 0.5", "click BUTTON_LEVEL_1_DESERT", "click 1", "wait 0.5");
		Assert.Equal("desert", Host.SceneName);
		Assert.False(BBStaticVariableTorneo.isATorneoRace);
		Assert.False(Active("LabelISTournamentRACE"));
		Ride(true);
		// The ordinary ride posts nothing: race 12 and Me's points stay 0.
		Assert.Equal("12:1:2:Me:Bruno:IT:DE:dev-me:dev-bruno:0:0:0", Row("torneo_quater_races", "12"));
		Assert.Equal("0", Row("torneo_quarter_players", Me).Split(':')[3]);
	}

	[Fact]
	public void Round_done_three_quarter_races_complete_a_player_four_players_the_round_one_final_race_a_finalist()
	{
		Groups();
		Torneo();
		Result("Q", "12", 1, 30);
		Points("Q", "dev-bruno", 129, 1);
		Points("Q", "dev-gina", 121, 1);
		Host.LoadScene("village");
		Finish("Q", "13", 40);
		string[] me = Row("torneo_quarter_players", Me).Split(':');
		// 30 from race 12 plus 40 gives 70; two of three races leave the flag at 0.
		Assert.Equal(new[] { "70", "0" }, new[] { me[3], me[7] });
		Finish("Q", "14", 20);
		me = Row("torneo_quarter_players", Me).Split(':');
		Assert.Equal(new[] { "90", "1" }, new[] { me[3], me[7] });
		// Dario has not completed yet, so the round stays open.
		Assert.Equal("0", State());
		// the last of the four completes on its own device
		Points("Q", "dev-dario", 133, 1);
		// Dario completed on another device, so this device is told to check the round explicitly.
		Run("message GameController checkIsQuarterRacesIsDone", "wait 0.1");
		Assert.Equal("6", State());

		Book("torneo_final_players", 1, "Me", "IT", Me);
		Book("torneo_final_players", 2, "Gina", "JP", "dev-gina");
		Call("set_group_races.php", "mytable", "torneo_final_races", "race_code", "12", "playergroupcode_p_1", "1", "playergroupcode_p_2", "2",
			"name_1", "Me", "name_2", "Gina", "country_1", "IT", "country_2", "JP", "unique_id_1", Me, "unique_id_2", "dev-gina", "risultato", "0");
		Finish("F", "12", 33);
		me = Row("torneo_final_players", Me).Split(':');
		// The final is one race, so a single finish completes Me with 33.
		Assert.Equal(new[] { "33", "1" }, new[] { me[3], me[7] });
		// Gina has not completed, so the final stays open until checkIsFinalRacesIsDone sees both
		// finalists done.
		Assert.Equal("6", State());
		Points("F", "dev-gina", 30, 1);
		Run("message GameController checkIsFinalRacesIsDone", "wait 0.1");
		Assert.Equal("7", State());
	}

	[Fact]
	public void With_the_quarter_round_done_the_finals_are_booked_and_played_and_the_tournament_closes()
	{
		QuarterDone();
		Torneo();
		// Opening the scene with code 6 books the two quarter winners as finalists and creates
		// their single race 12.
		Assert.Equal(new[] { "1:Me:IT:0:1:dev-me:NULL:0:1", "2:Gina:JP:0:1:dev-gina:NULL:0:2" }, Rows("torneo_final_players"));
		Assert.Equal(new[] { "12:1:2:Me:Gina:IT:JP:dev-me:dev-gina:0:0:0" }, Rows("torneo_final_races"));
		Assert.Equal(new[] { "Me", "Gina" }, new[] { Text("LabelPlayerName_F_LIST_1"), Text("LabelPlayerName_F_LIST_2") });

		Result("F", "12", 2, 30);
		Points("F", "dev-gina", 30, 1);
		Run("activate GROUP_RACES_FINALS", "wait 0.2");
		Assert.True(Enabled("BUTTON_PLAY_RACE_1_F_1"));
		// Only the player's own side of the final is playable; Gina's side has already posted 30.
		Assert.False(Enabled("BUTTON_PLAY_RACE_1_F_2"));
		Assert.Equal("Gina(30)", Text("LabelPlayerForRaces_1_F_2"));
		Run("click BUTTON_PLAY_RACE_1_F_1", "wait 0.5");
		Ride(false);
		int score = Score();
		// Fields 10 and 11 hold Me's score and Gina's 30; with both finalists done, the tournament
		// closes with code 7.
		Assert.Equal(score + ":30", string.Join(":", Rows("torneo_final_races")[0].Split(':').Skip(10)));
		Assert.Equal("7", State());

		Torneo();
		Assert.Equal(0, PlayerPrefs.GetInt("isTorneoOPEN"));
		Assert.Equal(Color.green, Get<UISprite>("Sprite_code_raceDone_F_LIST_1").color);

		// the finalists' list request failing leaves the list as it was
		ServerDown();
		// The argument true asks for the finalists' list again, and that request now fails.
		Run("message GameController getAllFinalPlayerListData true", "wait 0.2");
		Assert.Equal("Me", Text("LabelPlayerName_F_LIST_1"));
		Assert.DoesNotContain(Host.Log, line => line.Contains("Exception:"));
	}
}
