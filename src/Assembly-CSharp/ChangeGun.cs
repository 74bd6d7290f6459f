/*
 * Builds a scrolling list of gun entries for swapping a survivor's gun, and tears it down.
 * LoadGuns localizes the titles, widens the content area from the Guns row count and reads owners,
 * guns and levels as three separate queries that are paired by index. It then spawns one Gunitem
 * per row, carrying the survivor's current gun, level and owner. LoadGuns only adds entries, so
 * earlier ones stay until ClearGuns destroys every "Gunitem"-tagged object. CloseGuns plays the
 * click sound, clears the list and hides the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeGun : MonoBehaviour
{
	public GameObject gunitem;

	public GameObject tempgunitem;

	public SQL sql;

	public RectTransform content;

	public Canvas cgcanvas;

	public string survname;

	public string survgun;

	public string survgunlvl;

	public Translate3 locale;

	public Text cgtitle;

	public Text cginfo;

	private string[] names;

	private string[] guns;

	private string[] lvls;

	private string[] langdata;

	private GameObject[] gunitems;

	private string playername;

	private int rowscount;

	private static string EscapeSql(string value)
	{
		return value == null ? null : value.Replace("'", "''");
	}

	public void LoadGuns()
	{
		playername = sql.Request("Player", "Name");
		langdata = null;
		langdata = locale.langdata;
		cgtitle.text = langdata[88];
		cginfo.text = langdata[90];
		content.offsetMax = new Vector2(0f, 0f);
		// One row is left out of the width count. For example, 8 rows give rowscount 7, and since
		// that is above 5, offsetMin.x becomes -40.8 × 2 = -81.6.
		rowscount = int.Parse(sql.Query("SELECT COUNT(*) FROM Guns", 1)[0]) - 1;
		if (rowscount > 5)
		{
			content.offsetMin = new Vector2(-40.8f * (rowscount - 5), 0f);
		}
		// The player's own guns are stored with Owner 'Player' rather than under the player's
		// name, so this branch filters on that literal.
		if (survname == playername)
		{
			names = null;
			// Each query is capped at 100 results. The loop stops at the first null owner or at
			// the end of the array.
			names = sql.MassQuery("SELECT Owner from Guns WHERE Owner!='Player'", 100);
			guns = null;
			guns = sql.MassQuery("SELECT Gun from Guns WHERE Owner!='Player'", 100);
			lvls = null;
			lvls = sql.MassQuery("SELECT Lvl from Guns WHERE Owner!='Player'", 100);
			for (int i = 0; i < names.Length && names[i] != null; i++)
			{
				tempgunitem = Instantiate(gunitem, gunitem.transform.position, gunitem.transform.rotation);
				tempgunitem.GetComponent<Gunitem>().gunname.text = guns[i];
				tempgunitem.GetComponent<Gunitem>().gunlvl.text = lvls[i];
				// Owner "0" is the unowned marker, which BattleSurvScript writes when a survivor
				// dies.
				if (names[i] == "0")
				{
					tempgunitem.GetComponent<Gunitem>().gunowner.text = "---";
				}
				else
				{
					tempgunitem.GetComponent<Gunitem>().gunowner.text = names[i];
				}
				tempgunitem.GetComponent<Gunitem>().mygunname = survgun;
				tempgunitem.GetComponent<Gunitem>().mygunlvl = survgunlvl;
				tempgunitem.GetComponent<Gunitem>().mygunowner = "Player";
				tempgunitem.GetComponent<Gunitem>().btext.text = langdata[89];
				// Here the button depends on the listed gun being Dragunov, M21 or Remington. In
				// the other branch it depends on the survivor's own gun, and only for rows owned
				// by 'Player'.
				if (guns[i] == "Dragunov" || guns[i] == "M21" || guns[i] == "Remington")
				{
					tempgunitem.GetComponent<Gunitem>().cgbutton.enabled = true;
				}
				else
				{
					tempgunitem.GetComponent<Gunitem>().cgbutton.enabled = false;
				}
				tempgunitem.transform.SetParent(content);
				tempgunitem.transform.localScale = new Vector3(1f, 1f, 1f);
				// Entries are placed 32 units apart along negative x by their index.
				tempgunitem.transform.localPosition = new Vector3(i * -32f, 0f, 0f);
			}
		}
		else
		{
			names = null;
			// The survivor's name is escaped before it goes into each quoted filter.
			names = sql.MassQuery("SELECT Owner from Guns WHERE Owner!='" + EscapeSql(survname) + "'", 100);
			guns = null;
			guns = sql.MassQuery("SELECT Gun from Guns WHERE Owner!='" + EscapeSql(survname) + "'", 100);
			lvls = null;
			lvls = sql.MassQuery("SELECT Lvl from Guns WHERE Owner!='" + EscapeSql(survname) + "'", 100);
			for (int j = 0; j < names.Length && names[j] != null; j++)
			{
				tempgunitem = Instantiate(gunitem, gunitem.transform.position, gunitem.transform.rotation);
				tempgunitem.GetComponent<Gunitem>().gunname.text = guns[j];
				tempgunitem.GetComponent<Gunitem>().gunlvl.text = lvls[j];
				if (names[j] == "0")
				{
					tempgunitem.GetComponent<Gunitem>().gunowner.text = "---";
				}
				else
				{
					tempgunitem.GetComponent<Gunitem>().gunowner.text = names[j];
				}
				tempgunitem.GetComponent<Gunitem>().mygunname = survgun;
				tempgunitem.GetComponent<Gunitem>().mygunlvl = survgunlvl;
				tempgunitem.GetComponent<Gunitem>().mygunowner = survname;
				tempgunitem.GetComponent<Gunitem>().btext.text = langdata[89];
				// Rows not owned by 'Player' keep the button state of the gunitem template.
				if (names[j] == "Player")
				{
					if (survgun == "Dragunov" || survgun == "M21" || survgun == "Remington")
					{
						tempgunitem.GetComponent<Gunitem>().cgbutton.enabled = true;
					}
					else
					{
						tempgunitem.GetComponent<Gunitem>().cgbutton.enabled = false;
					}
				}
				tempgunitem.transform.SetParent(content);
				tempgunitem.transform.localScale = new Vector3(1f, 1f, 1f);
				tempgunitem.transform.localPosition = new Vector3(j * -32f, 0f, 0f);
			}
		}
	}

	public void ClearGuns()
	{
		// The tag search covers the whole scene, not just the children of content. Destroy takes
		// effect at the end of the frame.
		gunitems = GameObject.FindGameObjectsWithTag("Gunitem");
		for (int i = 0; i < gunitems.Length; i++)
		{
			Destroy(gunitems[i]);
		}
		// This resets the widening that LoadGuns applies for more than five rows.
		content.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
	}

	public void CloseGuns()
	{
		GameObject.Find("Main Camera").GetComponent<InGameUI>().click.Play();
		ClearGuns();
		cgcanvas.enabled = false;
	}
}
