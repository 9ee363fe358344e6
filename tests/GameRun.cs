using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// One run of the example game in its own data folder, with what it prints kept.
	public class GameRun : IDisposable
	{
		public readonly string Data = Path.Combine(Path.GetTempPath(), "colouring-test-" + Guid.NewGuid().ToString("N"));
		readonly StringWriter printed = new StringWriter();

		readonly string lang;

		public GameRun(string lang = "ja")
		{
			this.lang = lang;
			Host.Out = printed;
			Example.Game.Start(Data, lang);
		}

		// The no-ads pack bought in the title's shop: the billing stand-in answers paid only on this test's call;
		// the game asks for a reboot, and starts again.
		public void BuyNoAdsPack()
		{
			Do("click BtnShop");
			Find("Purchaser").GetComponent<Valrelio.EduApp35.Purchaser>().AnswerPaidForTest(Valrelio.EduApp35.Define.prefValueUnlockInt);
			Do("click BtnBuy", "click BtnOkForReboot", "click BtnReboot");
			Example.Game.Start(Data, lang);
		}

		// Typed commands, as a player gives them to the example.
		public void Do(params string[] lines)
		{
			foreach (string line in lines)
			{
				Example.Game.Command(line);
			}
		}

		// From the title: start, then a world on the choice scene.
		public void ToWorld(int world)
		{
			Do("click BtnStart", "wait 1.5", "click BtnWorld" + world, "wait 0.5");
		}

		public string Printed { get { return printed.ToString(); } }

		public GameObject Find(string name)
		{
			return Host.Find(name);
		}

		public void Dispose()
		{
			Host.Out = Console.Out;
			if (Directory.Exists(Data))
			{
				Directory.Delete(Data, true);
			}
		}
	}
}
