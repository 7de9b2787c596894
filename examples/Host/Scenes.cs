using UnityEngine;

// Each scene's builder; the owner of a scene writes its method's body in its own file.
public static partial class Scenes
{
    static partial void BuildLoader();
    static partial void BuildPrev();
    static partial void BuildTitleScene();
    static partial void BuildMainScene();
    static partial void BuildStageScene();

    public static void Register()
    {
        Engine.RegisterScene("Loader", () => BuildLoader());
        Engine.RegisterScene("Prev", () => BuildPrev());
        Engine.RegisterScene("TitleScene", () => BuildTitleScene());
        Engine.RegisterScene("MainScene", () => BuildMainScene());
        Engine.RegisterScene("StageScene", () => BuildStageScene());
    }
}
