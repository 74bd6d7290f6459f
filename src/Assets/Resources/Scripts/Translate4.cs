/*
 * Localises the raid encounter dialogs in Awake from literal strings rather than the Language
 * table. An exact "RU" setting selects Russian, and any other value, including "0" or null,
 * selects English. It also fills the public langdata array with a people label, a guns label, a
 * level abbreviation and a not-enough-resources message.
 */
using UnityEngine;
using UnityEngine.UI;

public class Translate4 : MonoBehaviour {

    public SQL sql;
    /// <summary>
    /// The array is created with four slots and written in place, so Awake sets only indices 0 to
    /// 3.
    /// </summary>
    public string[] langdata = new string[4];
    public string lang;

    public Text frheader;
    public Text frattack;
    public Text frchange;
    public Text frhome;
    public Text enheader;
    public Text enpay;
    public Text enattack;
    public Text restitle;
    public Text reslost;
    public Text resfound;
    public Text resres1;
    public Text resres2;
    public Text reshome;
    public Text chheader1;
    public Text chheader2;
    public Text chheader3;
    public Text chyes;
    public Text chno;

    // Use this for initialization
    void Awake () {
        lang = sql.Request("Settings", "Lang");
        if (lang == "RU")
        {
            langdata[0] = "Люди:";
            langdata[1] = "Оружие:";
            langdata[2] = "ур.";
            langdata[3] = "Вы не можете совершить обмен. У вас недостаточно ресурсов";

            frheader.text = "Вы встретили группу дружелюбно настроенных выживших\n\nВаши действия?";
            frattack.text = "Напасть";
            frchange.text = "Обмен";
            frhome.text = "Уйти";
            enheader.text = "Вы встретили группу мародеров\n\nОни пропустят вас, если вы заплатите: ";
            enpay.text = "Заплатить";
            enattack.text = "Атаковать";
            restitle.text = "Итоги встречи";
            reslost.text = "Потеряно";
            resfound.text = "Найдено";
            resres1.text = "Ресурсы:";
            resres2.text = "Ресурсы:";
            reshome.text = "Домой";
            chheader1.text = "Группа предлагает вам";
            chheader2.text = "В обмен на";
            chheader3.text = "Вы согласны?";
            chyes.text = "Да";
            chno.text = "Нет";
        }
        else
        {
            langdata[0] = "People:";
            langdata[1] = "Guns:";
            langdata[2] = "lvl";
            langdata[3] = "You can’t complete an exchange. You don’t have enough resources.";

            frheader.text = "You met a group of friendly survived.\n\nWhat will you do?";
            frattack.text = "Attack";
            frchange.text = "Exchange";
            frhome.text = "Go home";
            enheader.text = "You met a band of marauders.\n\nThey will let you go if you pay: ";
            enpay.text = "Pay";
            enattack.text = "Attack";
            restitle.text = "Meeting results";
            reslost.text = "Lost";
            resfound.text = "Found";
            resres1.text = "Resources:";
            resres2.text = "Resources:";
            reshome.text = "Go home";
            // The English proposal header keeps a trailing space, while the Russian one does not.
            chheader1.text = "The group proposes you ";
            chheader2.text = "In exchange for";
            chheader3.text = "Agree?";
            chyes.text = "Yes";
            chno.text = "No";
        }
    }
}
