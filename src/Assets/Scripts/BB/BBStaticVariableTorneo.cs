/*
 * Keeps the tournament's shared static flags and ranks colon-separated player rows by their points
 * field, returning the two lowest as 1-based row positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBStaticVariableTorneo  {
	public static bool   isATorneoRace                        = false;
	public static string currentPlayingEliminationRaceCode    = string.Empty;
	public static string currentPlayingEliminationRaceGROUP   = string.Empty;
	public static bool   isTournamentOver                     = false;
	
	//rows: id:name:country:points:occupata:unique_id:free1:free2:playergroupcode
	//result: 1-based position (as text) of the row with the lowest points and of the next lowest
	public static void getFirstSecond(out string first, out string second, string[] rows)
	{
		List<int> ranking = rankByPoints(rows);
		// A position is the row index plus one, and a missing place is "0". Example: points 5, 3,
		// 8 give first "2" and second "1".
		first  = ranking.Count > 0 ? (ranking[0] + 1).ToString() : "0";
		second = ranking.Count > 1 ? (ranking[1] + 1).ToString() : "0";
	}
	
	public static void getFirstSecond(out string firstA, out string firstB, out string secondA, out string secondB, string[] rowsA, string[] rowsB)
	{
		getFirstSecond(out firstA, out secondA, rowsA);
		getFirstSecond(out firstB, out secondB, rowsB);
	}
	
	static List<int> rankByPoints(string[] rows)
	{
		List<int> ranking = new List<int>();
		List<int> points = new List<int>();
		for(int i = 0; i < rows.Length; i++)
		{
			string[] fields = rows[i].Split(':');
			int p;
			// Rows with too few fields or non-integer points are skipped, while the other rows
			// keep their original index.
			if(fields.Length < 4 || !int.TryParse(fields[3], out p)) continue;
			int at = 0;
			while(at < ranking.Count && points[at] <= p) at++;
			ranking.Insert(at, i);
			points.Insert(at, p);
		}
		return ranking;
	}
}
