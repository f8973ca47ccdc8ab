/*
 * Spawns enemies along a fixed path at a set interval until the wave's count runs out. Start must
 * run before Update, and a null path turns both into no-ops.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyGenerator
{
	private List<Vec2D> _pathList;

	private float	_interval;
	private float	_tInterval;

	private int		_number;
	public  int		Number { get { return _number;} }

	public EnemyGenerator(List<Vec2D> pathList) 
	{
		_pathList = pathList;
		_number = 0;
	}

	public void Start( int nWave)
	{
		if (_pathList == null) { return; }

		_interval = EnemyParam.GenerationInterval();
		_tInterval = 0.0f;
		_number = EnemyParam.GenerationNumber();
	}

	public void Update()
	{
		if (_pathList == null) { return; }
		if(Global.PauseFlag){ return; }

		if (_number <= 0) { return; }

		_tInterval += Time.deltaTime;
		if (_tInterval >= _interval) 
		{
			// Subtracting instead of zeroing keeps the leftover time for the next spawn.
			_tInterval -= _interval;

			Enemy.Add(_pathList);

			_number--;
		}
	}
}
