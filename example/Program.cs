/*
 * Runs the DAL service against UserInfo.db. It adds two friend rows, lists and edits them,
 * soft-removes the first and deletes the second, printing each result.
 */
#:project ../src/DAL.csproj
#:property PublishAot=false
using DAL;
using Models;

var service = new BaseService<GoodFriend>();
var first = new GoodFriend { UserId = 1, FriendId = 2, Remark = "school" };
var second = new GoodFriend { UserId = 1, FriendId = 3, Remark = "work" };
await service.AddAsync(first);
await service.AddAsync(second);
Console.WriteLine($"Added rows {first.Id} and {second.Id}");
foreach (var friend in service.GetAll().ToList())
{
    Console.WriteLine($"Live row {friend.Id}: user {friend.UserId}, friend {friend.FriendId}, {friend.Remark}");
}
var edited = service.GetOne(first.Id);
edited.Remark = "old school";
Console.WriteLine($"EditAsync saved {service.EditAsync(edited)} row; GetOne reads '{service.GetOne(first.Id).Remark}'");
Console.WriteLine($"GetWhere(FriendId == 3) finds {service.GetWhere(m => m.FriendId == 3).Count()} live rows");
// After IsRemove the row stays in the table, but the tests expect GetAll to leave it out.
Console.WriteLine($"IsRemove({first.Id}) saved {service.IsRemove(first.Id)} row; still listed: {service.GetAll().Any(m => m.Id == first.Id)}");
Console.WriteLine($"TrueRemoveAsync({second.Id}) deleted {service.TrueRemoveAsync(second.Id)} row");
try
{
    // The second row was deleted above, so GetOne throws InvalidOperationException here, and the
    // catch prints its message.
    service.GetOne(second.Id);
}
catch (InvalidOperationException e)
{
    Console.WriteLine($"GetOne({second.Id}) throws: {e.Message}");
}
