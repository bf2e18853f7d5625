// The start: does Unity's part (the scenes of the build, their objects and the player loop) headless, on standard input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene(0);
HeadlessPlayer.Run(Console.In);
