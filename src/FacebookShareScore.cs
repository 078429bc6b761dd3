/*
 * Builds a Facebook feed-dialog URL from localized share texts plus the player's finish time and
 * opens it in the system browser. ShareScoreOnFB overwrites the text fields first, then passes
 * each one through ReplaceSpace while it assembles the query string.
 */
using UnityEngine;

public class FacebookShareScore : MonoBehaviour {

	string AppID = "YOUR_FACEBOOK_APP_ID";
	string Link = "http://game-site.example/2017/02/01/free-pilot-episode-download/";
	string Picture = "https://game-site.example/2016/11/share_pic.png";
	string Name = "Odysseus+Kosmos+and+his+Robot+Quest";
	string Caption = "Free+pilot+episode+download";
	string Description = "I've finished free pilot episode in 20 minutes! What is your result?";

	public void ShareScoreOnFB(int minutes){
		Name = textBase.Instance.getTextByID ("fb_share_name",30);
		Caption = textBase.Instance.getTextByID ("fb_share_caption",30);
		// The minute count goes after a space, so 20 gives text ending in " 20", which
		// ReplaceSpace later turns into "%2020".
		Description = textBase.Instance.getTextByID ("fb_share_desc",30) + " " + minutes;

		Application.OpenURL("http://www.facebook.com/dialog/feed?app_id="+AppID+"&link="+Link+"&picture="+Picture+"&name="+ReplaceSpace(Name)+"&caption="+ReplaceSpace(Caption)+"&description="+ReplaceSpace(Description)+"&redirect_uri=https%3A%2F%2Ffacebook.com%2F");
	}


	string ReplaceSpace(string val){
		return val.Replace (" ","%20");
	}
}
