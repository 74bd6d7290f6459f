/*
 * Fills the build menu labels: four building captions carry counts from the Buildings query, and
 * all twelve button labels get the same localized entry. langdata is copied from Translate3 in
 * Start, so BuildCount throws on a null array if it runs before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildMenu : MonoBehaviour
{
	public Text build1;

	public Text build2;

	public Text build3;

	public Text build4;

	public Text build1b;

	public Text build2b;

	public Text build3b;

	public Text build4b;

	public Text build5b;

	public Text build6b;

	public Text build7b;

	public Text build8b;

	public Text build9b;

	public Text build10b;

	public Text build11b;

	public Text build12b;

	public SQL sql;

	public Translate3 locale;

	private string[] temp;

	private string[] langdata;

	private void Start()
	{
		langdata = locale.langdata;
	}

	public void BuildCount()
	{
		temp = null;
		// The query is asked for four values, and they are shown in order as the counts of the
		// four buildings.
		temp = sql.Query("SELECT * from Buildings", 4);
		build1.text = langdata[26] + " (" + temp[0] + ")";
		build2.text = langdata[27] + " (" + temp[1] + ")";
		build3.text = langdata[28] + " (" + temp[2] + ")";
		build4.text = langdata[29] + " (" + temp[3] + ")";
		build1b.text = langdata[34];
		build2b.text = langdata[34];
		build3b.text = langdata[34];
		build4b.text = langdata[34];
		build5b.text = langdata[34];
		build6b.text = langdata[34];
		build7b.text = langdata[34];
		build8b.text = langdata[34];
		build9b.text = langdata[34];
		build10b.text = langdata[34];
		build11b.text = langdata[34];
		build12b.text = langdata[34];
	}
}
