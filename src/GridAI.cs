using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Artificial intelligence for a grid fielder, AKA a "goalkeeper".
/// Picks the move that best suits the situation on the field.
/// </summary>
public class GridAI : MonoBehaviour
{
    // Use this for initialization
    void Start
        ()
    {
    
    }
    
    // Update is called once per frame
    void Update
        ()
    {
    
    }
    
    /*
    One of the more significant challenges - running into this when I started
    writing it - is to predict where one will be, if one is to perform a
    certain manoeuvre. Since the avatar will be at one of a number of
    predetermined positions on the grid facing a given direction when the moves
    start, that will need to be factored in when making predictions. 
    */
    /// <summary>
    /// Get the opponent commands used in reacting to the given player commands.
    /// </summary>
    /// <param name='opponent'>
    /// The opponent to determine the command for.
    /// </param>
    /// <param name='players'>
    /// The players.
    /// </param>
    /// <param name='playerCommandTiles'>
    /// If non-null, this method treats given positions to be those obtained by executing players' commands.
    /// Otherwise it uses the targets of the actual player commands to determine actual position paths to use.
    /// </param>
    /// <returns>
    /// The opponent command. Returns null if no command is applicable.
    /// </returns>
    public static Command GetCommand
        (GridOpponent opponent,
         IList<Player> players,
         float turnLength,
         bool justChecking,
         IList<Vector3> playerCommandTiles)
    {
        // Tries reactions in a fixed order and returns the first that applies: save (only for
        // opponents with m_CanSave), intercepting a shot, tackle, intercepting a pass, then
        // running. Reordering the steps changes which reaction wins when several apply.
        Command oppCommand = null;
        
        IList<Player> allPlayers;
        // When not just checking, the list is rebuilt from every character in Character.players,
        // so the players argument is used only by the run fallback.
        if (justChecking)
        {
            // The players in the arguments may not be complete, so we use all the players known to the game here.
            allPlayers = players;
        }
        else
        {
            allPlayers = Character.players.Select<Character, Player>(
                (Character pl) => {
                    return pl as Player;
                }
            ).ToList<Player>();
        }
        
        if (opponent.m_CanSave)
        {
            // I don't know whether templates should be passed here.
            CommandSave templateSave = justChecking ? Recorder.instance.m_TemplateSave : null;
            
            // If there's a drive towards the keeper.
            oppCommand = TrySave<CommandShoot>(
                opponent,
                allPlayers,
                turnLength,
                GridMove.Type.Save,
                templateSave,
                playerCommandTiles
            );
            if (oppCommand)
            {
                return oppCommand;
            }
            
        }
        
        // If there's a drive to steal the ball.
        CommandIntercept templateIntercept = justChecking ? Recorder.instance.m_TemplateIntercept : null;
        // Shots are also tried as interceptions using Save positions, whether or not the opponent
        // can save.
        oppCommand = TryIntercept<CommandShoot>(
            opponent,
            allPlayers,
            turnLength,
            GridMove.Type.Save,
            templateIntercept,
            playerCommandTiles
        );
        if (oppCommand)
        {
            return oppCommand;
        }
        
        // If there's a tackle coming.
        CommandTackle templateTackle = justChecking ? Recorder.instance.m_TemplateTackle : null;
        oppCommand = TryTackle(
            opponent,
            allPlayers,
            turnLength,
            justChecking,
            templateTackle,
            playerCommandTiles
        );
        if (oppCommand)
        {
            return oppCommand;
        }
        
        // If there's a shot to intercept.
        oppCommand = TryIntercept<CommandPass>(
            opponent,
            allPlayers,
            turnLength,
            GridMove.Type.Intercept,
            templateIntercept,
            playerCommandTiles
        );
        if (oppCommand)
        {
            return oppCommand;
        }
        
        // A preview never falls back on running, so null here means there is no reaction to show.
        if (justChecking)
        {
            return null;
        }
        
        // Fall back on running towards the ball
        oppCommand = TryRun(opponent, allPlayers, players);
        
        return oppCommand;
    }
    
    /// <summary>
    /// Previews opponents' reactions to a player's command for the opposing move type. Returns true
    /// when a lined-up opponent has a take-ball reaction whose positions miss the cell the player
    /// is moving to, whether or not that take succeeds.
    /// </summary>
    public static bool ShowReactions
        (Command playerCommand,
         Player player)
    {
        if (Grid.instance == null)
        {
            return false;
        }
        
        GridMove.Type moveType = playerCommand.opposingGridMoveType;
        Grid.instance.ShowMoves(moveType, true);
        
        bool result = false;
        
        List<Player> fieldPlayers = new List<Player>();
        // Only the acting player is considered, and GetCommand uses this list as it is because
        // justChecking is true.
        fieldPlayers.Add(player);
        
        // Left null for commands without a target, so each try works out its path from the
        // players' own commands.
        IList<Vector3> tiles = null;
        CommandTarget targetCmd = playerCommand as CommandTarget;
        if (targetCmd)
        {
            tiles = Grid.instance.GetTilesAlongLine(targetCmd.transform.position, targetCmd.targetPosition);
        }
        
        foreach (Character opponent in Character.opponents)
        {
            if (opponent is GridOpponent)
            {   
                GridOpponent gridOpponent = opponent as GridOpponent;
                
                if (targetCmd)
                {
                    // Only show reactions of opponents on the target line.
                    bool linedUp = gridOpponent.CheckBounds(targetCmd.transform.position, targetCmd.targetPosition);
                    if (!linedUp)
                    {
                        // Skip opponents that don't line up.
                        continue;
                    }
                }
                
                // 1.5 matches the turn length TryRun gives to runs.
                Command oppCommand = GetCommand(gridOpponent, fieldPlayers, 1.5f, true, tiles);
                
                // Runs are never previewed.
                if (oppCommand != null && oppCommand.gridMoveType != GridMove.Type.Run)
                {
                    bool isValidCommand = true;
                    if (oppCommand is CommandTakeBall)
                    {
                        CommandTakeBall oppTakeBall = oppCommand as CommandTakeBall;
                        // A failing take is not visualised but can still set the result below.
                        if (!oppTakeBall.succeed)
                        {
                            isValidCommand = false;
                        }
                        
                        IList<Vector3> oppPoses = gridOpponent.GetGridPositions(oppCommand.gridMoveType);
                        
                        CommandTarget playerCmd = playerCommand as CommandTarget;
                        if (playerCmd)
                        {
                            bool canTake = oppPoses.Any((Vector3 gridPos) => {
                                return Grid.instance.IsInSameCell(gridPos, playerCmd.targetPosition);
                            });
                            if (!canTake)
                            {
                                result = true;
                            }
                        }
                    }
                    
                    if (isValidCommand)
                    {
                        // Show the moves that opponents are more like to use when the player does a pass.
                        CommandTarget targCmd = oppCommand as CommandTarget;
                        targCmd.Visualise(gridOpponent);
                    }
                }
            }
        }
        return result;
    }
    
    /// <summary>
    /// Maps each opponent to the players whose affinity is strictly above the mean over all
    /// players. A lone player, or players with equal affinities, give an empty list; the
    /// single-opponent overload uses &gt;= instead.
    /// </summary>
    public static IDictionary<GridOpponent, IList<Player>>
        OpponentReaction
        (IList<GridOpponent> opponents,
         IList<Player> players)
    {
        // The next carrier is found once and shared by every opponent.
        Player ballCarier = NextBallCarier(players);
        IDictionary<GridOpponent, IList<Player>> result = new Dictionary<GridOpponent, IList<Player>>();
        foreach (GridOpponent opponent in opponents)
        {
            // Dictionary.Add throws on a repeated opponent, so each opponent must appear once.
            result.Add(opponent, new List<Player>());
            
            float affinityAve = players.Select<Player, float>(
                                    (Player pl) => {
                                        return Affinity(opponent, pl, ballCarier);
                                    }
                                ).Sum() / players.Count();
            result[opponent] = players.Where<Player>(
                                    (Player pl) => {
                                        return Affinity(opponent, pl, ballCarier) > affinityAve;
                                    }
                                ).ToList<Player>();
        }
        return result;
    }
    
    /// <summary>
    /// Keeps players whose affinity is at or above the mean, e.g. affinities 2, 1 and 0 give a mean
    /// of 1 and keep the first two. Fewer than two players come back as the same list.
    /// </summary>
    public static IList<Player> OpponentReaction
        (GridOpponent opponent,
         IList<Player> players)
    {
        if (players.Count() < 2)
        {
            return players;
        }
        Player ballCarier = NextBallCarier(players);
        float affinityAve = players.Select<Player, float>(
                                (Player pl) => {
                                    return Affinity(opponent, pl, ballCarier);
                                }
                            ).Sum() / players.Count();
        return players.Where<Player>(
                      (Player pl) => {
                          return Affinity(opponent, pl, ballCarier) >= affinityAve;
                      }
                  ).ToList<Player>();
    }
    
    /// <summary>
    /// Weight over distance, plus a bonus for the carrier when close in x. Weight 4 at distance 2
    /// gives 2; a player on the opponent's own position gives a zero distance, so the result is
    /// infinite, or NaN for a zero weight.
    /// </summary>
    private static float Affinity(GridOpponent opponent, Player player, Player ballCarier)
    {
        float weight;
        bool pWithBall = player == ballCarier;
        if (pWithBall)
        {
            weight = opponent.m_PlayersWithBallAffinity;
        }
        else
        {
            weight = opponent.m_PlayersWithoutBallAffinity;
        }
        
        // Scores where the player will stand after this round, snapped to a tile.
        Vector3 playerPos = player.PositionAfterRound();
        playerPos = Grid.instance.SnapToGrid(playerPos);
        Vector3 oppPos = opponent.transform.position;
        // The bonus applies when the carrier's snapped x is less than one grid size beyond the
        // opponent's: with grid size 2 and the opponent at x 5, any carrier below x 7.
        float extra = pWithBall && (playerPos.x - Grid.instance.m_GridSize) < oppPos.x ? opponent.m_InterceptionAffinity : 0;
        
        float distance = Vector3.Distance(oppPos, playerPos);
        return weight / distance + extra;
    }
    
    /// <summary>
    /// Determines which of the given grid positions is the closest to the players connected to the given positions,
    /// given the opponent is at the given position.
    /// </summary>
    private static Vector3 GotoClosestInGrid
        (Vector3 oppPosition,
         IList<Vector3> gridPositions,
         IList<Vector3> playerPositions,
         out int closestPlayerIndex)
    {
        // Find the positions of the players in terms of tiles on the grid.
        IEnumerable<Vector3> gridPlayerPositions = playerPositions.Select<Vector3, Vector3>(
            (Vector3 pos) => {
                return Grid.instance.SnapToGrid(pos);
            }
        );
        
        // Picks the candidate nearest to any player's snapped position; ties keep the first pair
        // found. With either list empty the result is the zero vector and the index stays -1.
        float minDistanceSquared = float.MaxValue;
        float candDistance2;
        Vector3 closestGridPos = new Vector3();
        int i = 0;
        closestPlayerIndex = -1;
        foreach (Vector3 playerPos in gridPlayerPositions)
        {
            foreach (Vector3 cand in gridPositions)
            {
                // Use squares of distances for ease of computing.
                candDistance2 = FZMath.DistanceSquared(cand, playerPos);
                
                if (candDistance2 < minDistanceSquared)
                {
                    minDistanceSquared = candDistance2;
                    closestGridPos = cand;
                    closestPlayerIndex = i;
                }
            }
            // Counts players, so closestPlayerIndex indexes playerPositions.
            ++i;
        }
        return closestGridPos;
    }
    
    private static CommandRun TrySave<CommandType>(
        GridOpponent opponent,
        IList<Player> players,
        float turnTime,
        GridMove.Type allowedOpponentMove,
        CommandSave templateCommand,
        IList<Vector3> playerCommandTiles)
        where CommandType : CommandShoot
    {
        
        // If there's a shot coming.
        IEnumerable<Player> shooters =
            players.Where<Player>(
                (Player player) => {
                    return player.LastCommand() is CommandType;
                }
            );
        
        if (shooters.Count() == 0)
        {
            return null;
        }
        
        // Only the first shooter is answered; other shots this turn are ignored.
        Player shooter = shooters.First();
        CommandShoot shot = shooter.LastCommand() as CommandShoot;
        
        // Allowed positions depend on where the shooter stands.
        IList<Vector3> allowedOppPoses = opponent.GetGridPositions (allowedOpponentMove, shooter.transform.position);
        
        IList<Vector3> poses;
        if (playerCommandTiles != null)
        {
            // When given a tile path to use, get the intersection of that tile path with the poses the opponent can use.
            poses = Grid.instance.GetIntersection(playerCommandTiles, allowedOppPoses);
        }
        else
        {
            poses = Grid.instance.GetIntersection(shooter.transform.position, shot.targetPosition, allowedOppPoses);
        }
        
        // No allowed position lies on the shot's path, so there is no save.
        if (poses.Count() == 0)
        {
            return null;
        }
        
        // Determine the first position to go to (from the keeper's position).
        Vector3 actualTrajPose = poses.First();
        if (Grid.instance.IsInSameCell(actualTrajPose, opponent.transform.position))
        {
            // Ensure we don't go a little bit to the right or so from our current position.
            // Our current position takes priority.
            actualTrajPose = opponent.transform.position;
        }
        
        // Shot needs to be on the same height, in general.
        // But arced shots won't go low enough for the opponent to be able to intercept.
        actualTrajPose.y = shot.targetPosition.y;
        
        // Determine the shot's speed to the goal.
        float shotSpeed = Vector3.Distance(shooter.transform.position, shot.targetPosition) / turnTime;
        
        // Determineg time before shot gets to our position on its trajectory.
        float timeSave = Vector3.Distance(shooter.transform.position, actualTrajPose) / shotSpeed;
        
        // timeSave above is the distance to the save point over the shot's speed: a 10-unit shot
        // in a 2-second turn moves 5 units per second, so a save point 4 units out is reached
        // after 0.8.
        CommandTakeBall.Outcome outcome = OutcomeForCommand(shooter.LastCommand());
        // Only goalkeepers use their own reversal interval; others use 1.
        float autoReverseEvery = 1.0f;
        if (opponent is Goalkeeper)
        {
            autoReverseEvery = (opponent as Goalkeeper).m_ChangeDirectionEvery;
        }
        // Don't reverse if we're trying to save a known shot destination.
        if (autoReverseEvery > 0 && shot.isTargetChosen)
        {
            // Infinity stops any reversal; zero or negative settings are kept as they are.
            autoReverseEvery = float.PositiveInfinity;
        }
        
        return CommandSave.InterceptAt(opponent, actualTrajPose, timeSave, allowedOpponentMove, 5f, outcome, autoReverseEvery, templateCommand);
    }
    
    /// <summary>
    /// CommandType picks what is intercepted: CommandShoot for shots, CommandPass for passes.
    /// </summary>
    private static CommandRun TryIntercept<CommandType>(
        GridOpponent opponent,
        IList<Player> players,
        float turnTime,
        GridMove.Type allowedOpponentMove,
        CommandIntercept templateCommand,
        IList<Vector3> playerCommandTiles)
        where CommandType : CommandTarget
    {
        // If there's a shot coming.
        IEnumerable<Player> passers =
            players.Where<Player>(
                (Player player) => {
                    return player.LastCommand() is CommandType;
                }
            );
        
        if (passers.Count() == 0)
        {
            return null;
        }
        
        // Take the first of the passers (hoping that there's only one passer).
        Player passer = passers.First();
        CommandType pass = passer.LastCommand() as CommandType;
        
        // Determine the locations the opponent can be at when taking the ball.
        IList<Vector3> allowedPoses = opponent.GetGridPositions(allowedOpponentMove, passer.transform.position);
        
        IList<Vector3> poses;
        if (playerCommandTiles != null)
        {
            poses = Grid.instance.GetIntersection(playerCommandTiles, allowedPoses);
        }
        else
        {
            poses = Grid.instance.GetIntersection(passer.transform.position, pass.targetPosition, allowedPoses);   
        }
        
        if (poses.Count() == 0)
        {
            return null;
        }
        
        // Determine the first position to go to (from the keeper's position).
        Vector3 actualTrajPose = poses.First();
        if (Grid.instance.IsInSameCell(actualTrajPose, opponent.transform.position))
        {
            // Ensure we don't go a little bit to the right or so from our current position.
            // Our current position takes priority.
            actualTrajPose = opponent.transform.position;
        }
        
        float passVel;
        // A shot's speed comes from its horizontal velocity, halved: a velocity of (6, 3, 8) gives
        // 10 and then 5. Other passes cover their full distance in one turn.
        if (pass is CommandShoot)
        {
            Vector3 passVelV = (pass as CommandShoot).velocity;
            passVelV.y = 0;
            // Should divide by two here since the ball hits the ground and continues moving.
            // Too tough for ReactFast users - needs to accunt for ground bounce.
            passVel = passVelV.magnitude * 0.5f;
        }
        else
        {
            // Determine time left before pass gets to its destination.
            passVel = Vector3.Distance(passer.transform.position, pass.targetPosition) / turnTime;   
        }
        
        
        // Determineg time before pass gets to its position.
        float timeTake = Vector3.Distance(passer.transform.position, actualTrajPose) / passVel;
        
        CommandTakeBall.Outcome outcome = OutcomeForCommand(passer.LastCommand());
        
        return CommandIntercept.InterceptAt(
            opponent,
            poses[0],
            timeTake,
            allowedOpponentMove,
            opponent.interceptDistance,
            outcome,
            templateCommand);
    }
    
    /// <summary>
    /// Tackles the first player holding the ball, at the first allowed tackle position along the
    /// carrier's path.
    /// </summary>
    private static CommandRun TryTackle(
        GridOpponent opponent,
        IList<Player> players,
        float turnLength,
        bool justChecking,
        CommandTackle templateCommand,
        IList<Vector3> playerCommandTiles)
    {
        IEnumerable<Player> playersWithBalls =
            players.Where<Player>(
                (Player player) => {
                    return player.hasBall;
                }
            );
        if (playersWithBalls.Count() == 0)
        {
            return null;
        }

        Player playerWithBall = playersWithBalls.First();
        Command playerCommand = playerWithBall.LastCommand();

        Vector3 startPosition = playerWithBall.transform.position;
        Vector3 endPosition;
        if (playerCommand is CommandPass)
        {
            CommandPass pass = (playerCommand as CommandPass);
            // A pass is tackled at its target only when some player will stand within 1 unit of
            // it; the path then collapses to that single point.
            Player receiver = DetermineBallReceiver(pass, players);
            if (receiver != null)
            {
                startPosition = pass.targetPosition;
                endPosition = pass.targetPosition;
            }
            else
            {
                return null;
            }
        }
        else
        {
            CommandRun run = (playerCommand as CommandRun);
            // Without a run, the carrier is treated as standing still.
            endPosition = run ? run.targetPosition : playerWithBall.transform.position;
        }

        // Find allowed tackle positions.
        // If they can't tackle at the current position, no other valid positions will exist.
        IList<Vector3> allowedPoses = opponent.GetGridPositions(GridMove.Type.Tackle);
        IList<Vector3> poses;
        if (playerCommandTiles != null)
        {
            poses = Grid.instance.GetIntersection(playerCommandTiles, allowedPoses);
        }
        else
        {
            poses = Grid.instance.GetIntersection(startPosition, endPosition, allowedPoses);
        }

        if (poses.Count() == 0)
        {
            return null;
        }

        // Now determine the first position to go to (from the keeper's position), and the time to tackle.
        Vector3 actualTacklePose = poses.First();
        if (Grid.instance.IsInSameCell(actualTacklePose, opponent.transform.position))
        {
            actualTacklePose = opponent.transform.position;
        }

        // Calculate the timing we should use.
        float playerMoveSpeed = Vector3.Distance(startPosition, endPosition) / turnLength;
        // A zero speed, from a collapsed pass path or a still carrier, falls back on the whole
        // turn.
        float timeTackle = playerMoveSpeed > 0
                         ? Vector3.Distance(startPosition, actualTacklePose) / playerMoveSpeed
                         : turnLength;
        CommandTakeBall.Outcome outcome = CommandTakeBall.Outcome.Succeed;
        Vector3 successDestination = Grid.instance.SnapToGrid(playerWithBall.transform.position);
        // A single tackle position on the carrier's current cell, while the carrier does something
        // other than wait, is the easy-fail case.
        if (poses.Count() == 1
            && Vector3.Distance(actualTacklePose, successDestination) < 0.1f
            && playerCommand != null
            && !(playerCommand is CommandWait))
        {
            // Easy-fail - leave 1/3 of a turn to so they can move out of the way - 0.5s.
            if (justChecking || FZMath.HorizontalDistance(opponent.position, successDestination) >= Grid.instance.m_GridSize * 2)
            {
                // Never shown in previews, and skipped when the opponent is two grid sizes or more
                // away horizontally, e.g. 4 units with grid size 2.
                return null;
            }
            outcome = CommandTakeBall.Outcome.Fail;
            timeTackle = 0.5f;
        }
        else
        {
            outcome = OutcomeForCommand(playerCommand);
            if (outcome == CommandTakeBall.Outcome.Fail)
            {
                // A failed tackle ends at the tackle point rather than the carrier's cell.
                successDestination = actualTacklePose;
            }
        }

        return CommandTackle.TackleAt(
            opponent,
            poses[0],
            timeTackle,
            opponent.tackleDistance,
            outcome,
            successDestination,
            templateCommand);
    }

    /// <summary>
    /// Level 3 or the NoSkill upgrade give Fail; any other positive level goes by the command's
    /// timing element, Undetermined without one; zero or below gives Succeed.
    /// </summary>
    private static CommandTakeBall.Outcome OutcomeForCommand(Command command)
    {
        int level = Recorder.instance.CommandLevel(command);
        // Wins when they have no skill anyway.
        if (level == 3
            || FBGameManager.instance.upgrades.Exists((Upgrade upgrade) => {
                return upgrade.upgradeType == UpgradeFactory.UpgradeType.NoSkill;
            })
        ) {
            return CommandTakeBall.Outcome.Fail;
        }
        
        if (level > 0)
        {
            TimingElement timer = command.GetComponent<TimingElement>();
            return timer
                ? (timer.succeeds ? CommandTakeBall.Outcome.Succeed : CommandTakeBall.Outcome.Fail)
                : CommandTakeBall.Outcome.Undetermined;
        }
        else
        {
            return CommandTakeBall.Outcome.Succeed;
        }
    }

    /// <summary>
    /// Runs toward the player with the highest affinity, onto the allowed run tile nearest that
    /// player's end-of-round position that no player will occupy.
    /// </summary>
    private static Command TryRun
        (GridOpponent opponent,
         IList<Player> allPlayers,
         IList<Player> players)
    {
        Vector3 oppPosition = opponent.transform.position;
        
        IList<Vector3> playerPositions = new List<Vector3>();
        
        // The carrier comes from players, not allPlayers.
        Player playerWithBall = NextBallCarier(players);
        
        // The Player closest to the opponent.
        Player target = players.OrderBy<Player, float>(
            (Player pl) => {
                // Ordering by the inverse puts the highest affinity first; an infinite affinity
                // gives 0 and comes first. players must not be empty or First throws.
                return 1 / Affinity(opponent, pl, playerWithBall);
            }
        ).First();
        
        // Check against final positions for all commands occurring this turn.
        playerPositions.Add(target.PositionAfterRound());
        
        int dummyInt;
        // Get the coordinates on the grid which bring the opponent closest to the player carrier.
        IList<Vector3> poses = opponent.GetGridPositions (GridMove.Type.Run);

        // Positions occupied by players won't be gone to by us.
        IEnumerable<Vector3> playerGridPositions = allPlayers.Select<Player, Vector3>(
            (Player player) => {
                return Grid.instance.SnapToGrid(player.PositionAfterRound());
            });

        // Except compares exact vectors and also drops duplicate tiles. If every tile is taken,
        // GotoClosestInGrid returns the zero vector.
        poses = (poses.Except(playerGridPositions)).ToList();

        Vector3 newPos = GotoClosestInGrid (oppPosition, poses, playerPositions, out dummyInt);
        
        return CommandRun.RunBetween(opponent, newPos, 1.5f, target.gameObject.transform);
    }
    
    /// <summary>
    /// Returns the first player, in list order, who will end the round within 1 unit of the pass
    /// target; this can be the passer.
    /// </summary>
    private static Player DetermineBallReceiver(CommandPass pass, IList<Player> players)
    {
        foreach (Player player in players)
        {
            Vector3 posAfterNext = player.PositionAfterRound();
            if (Vector3.Distance(pass.targetPosition, posAfterNext) < 1f)
            {
                return player;
            }
        }
        return null;
    }
    
    /// <summary>
    /// With any pass this turn, the carrier is the first pass's receiver, which can be null even
    /// while someone holds the ball. Otherwise it is the first holder, or null.
    /// </summary>
    private static Player NextBallCarier(IList<Player> players)
    {
        Player ballCarrier;
        IEnumerable<Player> passers =
            players.Where<Player>(
                (Player pl) => {
                    return pl.LastCommand() is CommandPass;
                }
            );
        // The player about to receive the ball or about to have the ball taken away.
        if (passers.Count() > 0)
        {
            Player passer = passers.First();
            ballCarrier = DetermineBallReceiver(passer.LastCommand() as CommandPass, players);
        }
        else
        {
            ballCarrier = players.Where<Player>(
                (Player pl) => {
                    return pl.hasBall;
                }
            ).FirstOrDefault();
        }
        return ballCarrier;
    }
}
