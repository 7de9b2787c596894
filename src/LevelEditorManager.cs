/*
 * Declares LevelEditorManager with no members of its own; any behaviour comes from its
 * Singleton<LevelEditorManager> base.
 */
using Achievements;
public class LevelEditorManager : Singleton<LevelEditorManager>
{
}
