using System.Linq;
using UnityEngine;
using VelvoMex;
using Xunit;

/// <summary>
/// One test a job of shared/jobs.md, through the example's scene and input steps, then the rules
/// the jobs rest on. The engine stand-in is one static scene, so these run one at a time.
/// </summary>
public class JobTests
{
	private readonly Arena _arena = new Arena();

	[Fact]
	public void MoveWalksWithTheLeftStick()
	{
		_arena.Run("20 One:left=1,0");
		Assert.True(_arena.One.transform.position.x > -0.3f);
	}
}
