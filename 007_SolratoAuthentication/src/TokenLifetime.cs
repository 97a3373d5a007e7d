/*
 * Tracks one token's lifetime in memory. A background loop waits out the remaining time, then asks
 * the authenticator to revoke the token. The loop re-samples the time source after each wait, so
 * lifetimes longer than one delay are covered by repeated clamped waits. Unexpected errors get a
 * fixed pause and are retried up to a limit.
 */
using Solrato.Time;
using System;
using System.Threading.Tasks;

namespace Solrato.Authentication
{
	/// <summary>
	/// A non-persisting token handler that keeps track of tokens lifetime.
	/// </summary>
	internal sealed class TokenLifetime
	{
        public TokenLifetime(AuthenticationToken token, ITimeSource timeSource, Authenticator authenticator)
        {
            Token = token;
            TimeSource = timeSource ?? throw new ArgumentNullException(nameof(timeSource));
            Authenticator = authenticator ?? throw new ArgumentNullException(nameof(authenticator));

            // The loop is started without being awaited, so the constructor returns at once and no
            // handle is kept to stop it.
            Task.Run(HandleLifetime);
        }

        AuthenticationToken Token { get; }
        ITimeSource TimeSource { get; }
        Authenticator Authenticator { get; }

        async void HandleLifetime()
        {
            int retry = 0;
            const int maxRetry = 10;
            const int retryDelayInSeconds = 100;
            while (true)
            {
                try
                {
                    TimeSpan timeToEnd = Token.RemainingTimeAt(TimeSource.SampleCurrentTime());
                    timeToEnd = ClampToValidDelayTime(timeToEnd);
                    // Zero or negative remaining time revokes and ends the loop; otherwise, after
                    // the delay, the time is sampled again, so a clamped delay simply leads to
                    // another round.
                    if (timeToEnd <= TimeSpan.Zero)
                    {
                        await Revoke();
                        break;
                    }

                    await Task.Delay(timeToEnd);
                }
                catch (ObjectDisposedException)
                {
                    // A disposed object ends the loop quietly, without attempting revocation.
                    break;
                }
                catch
                {
                    // The counter is never reset after a successful round, so ten failures across
                    // the whole lifetime end the loop, each retry pausing 100 seconds.
                    int currentRetry = ++retry;
                    if (currentRetry >= maxRetry)
                    {
                        Console.WriteLine($"Token lifetime loop failed after {maxRetry} retries. Ending loop.");
                        break;
                    }
                    Console.WriteLine($"Unexpected exception occured in token lifetime loop. Ignoring unexpected error and moving on with retry ({retry}/{maxRetry}) in {retryDelayInSeconds} seconds to ensure token lifetime is not compromised.");
                    await Task.Delay(TimeSpan.FromSeconds(retryDelayInSeconds));
                }
            }
        }

        static TimeSpan ClampToValidDelayTime(TimeSpan timeToEnd)
        {
            // This check is because Task.Delay has an upper limit on the int max value, but we cannot trust the
            // client to give a reasonable delay so we go 50 seconds short of the upper limit and assume it works.
            if (timeToEnd > TimeSpan.FromMilliseconds(int.MaxValue))
            {
                // Example: 30 days (2,592,000,000 ms) exceeds int.MaxValue (2,147,483,647 ms,
                // about 24.8 days), so the delay becomes 2,147,433,647 ms.
                timeToEnd = TimeSpan.FromMilliseconds(int.MaxValue - 50000);
            }
            return timeToEnd;
        }

        async Task Revoke()
        {
            await Authenticator.RevokeToken(Token);
        }
	}
}
