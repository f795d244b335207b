using System.IO;
using UnityEngine;
using Xunit;

public class SaveFileTests
{
	static SaveFileManager NewManager(string dir)
	{
		Host.Reset();
		Host.PersistentDataPath = dir;
		return new GameObject("file_saving_manager").AddComponent<SaveFileManager>();
	}

	[Fact]
	public void FirstRunWritesTemplatesThenLaterRunsReadThem()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		SaveFileManager first = NewManager(dir);
		Assert.True(first.FirstPlay);
		Assert.Equal(0, first.GetTotalBadges());
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, first.GetStageListRecord());

		string save = File.ReadAllText(Path.Combine(dir, "escape_game_save.txt"));
		File.WriteAllText(Path.Combine(dir, "escape_game_save.txt"), save.Replace("True,0,", "True,3,"));
		SaveFileManager again = NewManager(dir);
		Assert.False(again.FirstPlay);
		Assert.Equal(3, again.GetTotalBadges());
	}
}
