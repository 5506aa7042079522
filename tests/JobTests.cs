using System.Collections;
using XNALibrary;
using Xunit;
using static BranoRex.Tests.GameRun;

namespace BranoRex.Tests
{
    public class JobTests
    {
        const Microsoft.Xna.Framework.Media.MediaState Playing = Microsoft.Xna.Framework.Media.MediaState.Playing;

        [Fact]
        public void J1_J2_IntroPlaysThenTitleTakesAToTheMenu()
        {
            GameRun run = Play(r => Script());

            IEnumerable Script()
            {
                foreach (object f in Until(() => Top is CompanyIntroScreen && ((CompanyIntroScreen)Top).player.State == Playing)) yield return f;
                CompanyIntroScreen intro = (CompanyIntroScreen)Top;
                foreach (object f in Frames(60)) yield return f;
                Assert.Equal(Playing, intro.player.State);
                Assert.Equal("CompanyIntro", Top.myName);
                foreach (object f in Reach("Title")) yield return f;
                Assert.Equal("Happy Boy End Theme", Song.Name);
                Assert.True(Song.IsPlaying);
                foreach (object f in Until(() => !Current.Contains(intro), 400)) yield return f;
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Reach("MainMenu")) yield return f;
                Assert.DoesNotContain(Current, s => s.myName == "Title");
            }
            Assert.True(run.ScriptEnded);
        }
    }
}
