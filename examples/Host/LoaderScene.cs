using UnityEngine;

public static partial class Scenes
{
	// The launch scene: the logo fade, then TitleScene (or Prev for the "kr" country).
	static partial void BuildLoader()
	{
		var loader = Build.Add<LoaderSceneManager>("LoaderSceneManager");
		loader.googlePlayObject = Build.Add<UISprite>("GooglePlayLogo", loader.gameObject).gameObject;
		loader.ciObject = Build.Add<UISprite>("CI", loader.gameObject).gameObject;
		Build.Add<AppManager>("AppManager");
	}

	static partial void BuildPrev()
	{
	}
}
