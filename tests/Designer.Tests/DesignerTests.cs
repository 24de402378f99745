/*
 * Sets up and checks the designer's profile list. Each test gets a temporary folder with the .bmp
 * and .gif images found beside the designer's assembly, and the static Global and Ui state is
 * reset. The assembly attribute runs the tests one at a time because that state is shared.
 * JobTests derives from this class and reuses ProfilePath, ShowProfileList and NewProfile.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PPCTablet.Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DesignerTests : IDisposable
{
	protected readonly string Folder;

	public DesignerTests()
	{
		Folder = Path.Combine(Path.GetTempPath(), "designer-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		string exeFolder = Path.GetDirectoryName(typeof(Global).Assembly.Location);
		foreach (string image in Directory.GetFiles(exeFolder, "*.bmp").Concat(Directory.GetFiles(exeFolder, "*.gif")))
			File.Copy(image, Path.Combine(Folder, Path.GetFileName(image)));
		Global.AppFolder = Folder;
		Global.IsProfileDirty = false;
		Global.ActiveWorkSpace = null;
		Global.ProfileSelector = null;
		Ui.Messages.Clear();
		Ui.Answers.Clear();
		Ui.OnDialog = null;
	}

	public void Dispose()
	{
		Ui.Run(Ui.CloseAll);
		Directory.Delete(Folder, true);
	}

	protected string ProfilePath(string name)
	{
		return Path.Combine(Folder, name + ".profile");
	}

	protected SelectProfile ShowProfileList()
	{
		SelectProfile select = new SelectProfile();
		select.Show();
		return select;
	}

	protected void NewProfile(string name)
	{
		// New is clicked on the first open profile list, and the name goes into the newest
		// NewProfile form, since several lists or forms may be open.
		Ui.Click(Ui.OpenForms().OfType<SelectProfile>().First(), "btnNew");
		NewProfile form = Ui.OpenForms().OfType<NewProfile>().Last();
		Ui.Field<TextBox>(form, "txtProfileName").Text = name;
		Ui.Click(form, "btnOK");
	}

	[Fact]
	public void D1_ProfileListCreatesEditsAndDeletesProfiles()
	{
		Ui.Run(delegate
		{
			SelectProfile select = ShowProfileList();
			NewProfile("Home");
			Assert.True(File.Exists(ProfilePath("Home")));
			Assert.Equal("Home", Global.ActiveWorkSpace.ProfileName);

			// The list is refilled by hand so it picks up the file that NewProfile wrote.
			select.PopulateProfileList();
			ListBox list = Ui.Field<ListBox>(select, "ProfileList");
			Assert.Equal(new object[] { "Home" }, list.Items.Cast<object>().ToArray());
			list.SelectedIndex = 0;
			Ui.Click(select, "btnEdit");
			Desktop desktop = Global.GetActiveDesktop();
			Assert.True(desktop.Visible);
			Assert.Equal("NewDesktop", desktop.Description);

			// The first delete is answered No and keeps the file. The second is answered Yes,
			// which removes the file and empties the list. Both ask the same question, so two
			// messages are counted.
			Ui.Answers.Enqueue(DialogResult.No);
			Ui.Click(select, "btnDelete");
			Assert.True(File.Exists(ProfilePath("Home")));
			Ui.Answers.Enqueue(DialogResult.Yes);
			Ui.Click(select, "btnDelete");
			Assert.False(File.Exists(ProfilePath("Home")));
			Assert.Empty(list.Items);
			Assert.Equal(2, Ui.Messages.Count(m => m.Contains("Are you sure you want to delete this profile?")));
		});
	}
}
