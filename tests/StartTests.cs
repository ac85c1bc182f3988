/*
 * Runs the whole program on the example play script, fed as standard input, and checks its printed
 * log. The log must hold three 3-star level completions whose scores begin with the digit 2, no
 * error lines, and a last line in scene 0.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Play {

	[Fact]
	public void ThePlayScriptCompletesTheThreeLevelsAndEndsInTheMainMenu(){
		string dir = AppContext.BaseDirectory;
		// Walks up from the build output directory until it finds the folder that holds
		// example/play.txt.
		while(!File.Exists(Path.Combine(dir, "example", "play.txt"))){
			dir = Path.GetDirectoryName(dir);
		}
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Console.SetIn(new StringReader(File.ReadAllText(Path.Combine(dir, "example", "play.txt"))));
		try{
			Program.Main();
		}finally{
			Console.SetOut(console);
		}
		string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(3, lines.Count(l => l.Contains("| Level complete: 3 stars, score 2")));
		Assert.DoesNotContain(lines, l => l.StartsWith("error"));
		Assert.Contains("] scene 0 |", lines.Last());
	}
}
