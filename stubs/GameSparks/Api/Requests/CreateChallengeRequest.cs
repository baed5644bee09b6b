// Stand-in for GameSparks.Api.Requests.CreateChallengeRequest (GameSparks SDK): issues a challenge.
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class CreateChallengeRequest : GSTypedRequest<CreateChallengeRequest, CreateChallengeResponse>
    {
        public CreateChallengeRequest() : base("CreateChallengeRequest", data => new CreateChallengeResponse(data))
        {
        }

        public CreateChallengeRequest SetChallengeShortCode(string challengeShortCode) =>
            Set("challengeShortCode", challengeShortCode);

        public CreateChallengeRequest SetEndTime(DateTime endTime) => Set("endTime", endTime);

        public CreateChallengeRequest SetExpiryTime(DateTime expiryTime) => Set("expiryTime", expiryTime);

        public CreateChallengeRequest SetUsersToChallenge(List<string> usersToChallenge) =>
            Set("usersToChallenge", usersToChallenge);
    }
}
