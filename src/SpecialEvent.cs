using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public enum SpecialEvent { Ad, CakeCarver, FinishedGame, FirstBarrelHit, FirstCactusHit, FirstCorruptedCopHit, FirstFlappyHit, FirstKirbyHit, FirstPogoHit, FirstRealOpponentDefeated, GlitchUnlocked, NewChest, NewRift, NewRift2, Opponent2Defeated, Opponent3Defeated, Opponent4Defeated, OpponentDefeated, Pineapple, Pollo, RatingFlowBeginning, RatingFlowBeginning2, RecipesUnlocked, RewardChest, RewardPinata, ThirdDoorPassed, TimeTravelUnlocked, UnlockCopControl, UnlockLuck, UnlockLuckyGummy, UnlockPepper, UnlockPinata, UnlockPinata2, UnlockStrength, UnlockTimeAttack }
